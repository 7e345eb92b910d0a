/*
 * Sound, timed calls, resource loading and web images all go through one instance, reached by
 * Instance since the constructor is private. SetCom must come before Init, because Init hands the
 * MainMono on to the AudioHandle it builds. Init also makes the delay list and registers the
 * countdown with MainManager's update, so DelayCall and ShowEffect need Init to have run.
 * ShowEffect uses that same delay list to remove its effect later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace proLoveRollColor
{
    /// <summary>
    /// Shared helpers: sound through AudioHandle, delayed calls run on MainManager's update,
    /// resource loading and network images.
    /// </summary>
    public class ToolsManager
    {
        private static ToolsManager instance;
        private MainMono Com;
        private AudioHandle m_audio;
        /// <summary>
        /// Pending calls, each counted down by frame time and dropped from the list just before it
        /// runs, so each one runs once.
        /// </summary>
        private List<DelayData> m_listDelay;

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        /// <summary>
        /// Needs MainManager's Init first, since the delays run on its update.
        /// </summary>
        public void Init()
        {
            __Init();
        }

        public void PlayAudio(int index, bool loop)
        {
            m_audio.PlayIndex(index, loop);
        }
        /// <summary>
        /// Music always loops; the flag is not used.
        /// </summary>
        public void PlayBgAudio(int index, bool loop)
        {
            m_audio.PlayBGIndex(index);
        }
        public void SwitchAudio(bool bo)
        {
            m_audio.SwitchAudio(bo);
        }
        public void SwitchBgAudio(bool bo)
        {
            m_audio.SwitchBgAudio(bo);
        }

        /// <summary>
        /// Time is in seconds of frames; a zero or negative time runs on the next update, not at
        /// once, and a callback added twice runs twice.
        /// </summary>
        public void DelayCall(float time, Action callback)
        {
            m_listDelay.Add(new DelayData { time = time, callback = callback });
        }
        public void RemoveAllDelay()
        {
            m_listDelay.Clear();
        }

        public GameObject ResourcesLoad(string path)
        {
            return UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
        }
        public Texture ResourcesLoadTexture(string path)
        {
            return Resources.Load<Texture>(path);
        }
        public void DestroyObj(GameObject obj)
        {
            UnityEngine.Object.Destroy(obj);
        }

        /// <summary>
        /// Places the effect view Effect/name and removes it after the given seconds.
        /// </summary>
        public void ShowEffect(string name, Vector3 pos, Vector3 euler, float time)
        {
            __ShowEffect(name, pos, euler, time);
        }

        /// <summary>
        /// Downloads the image and shows it in raw at the given size.
        /// </summary>
        public void ReadNetImage2(string url, Vector2 size, RawImage raw)
        {
            __ReadNetImage2(url, size, raw);
        }

        private void __Init()
        {
            m_audio = new AudioHandle();
            m_audio.SetCom(Com);
            m_audio.Init();
            m_listDelay = new List<DelayData>();
            MainManager.Instance.RegisterUpdate(__Update);
        }

        /// <summary>
        /// A call may add delays or clear them all; cleared ones do not run.
        /// </summary>
        private void __Update()
        {
            // Walking a copy lets callbacks change the list mid-pass; delays they add wait for the
            // next update. Example: time 0.5 with 0.3-second frames gives 0.2 and then -0.1, so it
            // runs on the second frame.
            foreach (var delay in m_listDelay.ToArray())
            {
                if (!m_listDelay.Contains(delay))
                {
                    continue;
                }
                delay.time -= Time.deltaTime;
                if (delay.time <= 0)
                {
                    // Removing it first means a callback that calls RemoveAllDelay, or throws,
                    // cannot leave this delay to run again.
                    m_listDelay.Remove(delay);
                    delay.callback();
                }
            }
        }

        private void __ShowEffect(string name, Vector3 pos, Vector3 euler, float time)
        {
            // The effect has no parent and sits at the given world position and rotation; since
            // its removal is a delay, RemoveAllDelay also drops the removal.
            var obj = UnityEngine.Object.Instantiate(Resources.Load("Effect/" + name), pos, Quaternion.Euler(euler), null) as GameObject;
            DelayCall(time, () => DestroyObj(obj));
        }

        private void __ReadNetImage2(string url, Vector2 size, RawImage raw)
        {
            UnityWebRequest request = UnityWebRequestTexture.GetTexture(url);
            // The handler runs once the request ends; raw is checked because the image may have
            // been destroyed while waiting.
            request.SendWebRequest().completed += (op) =>
            {
                if (request.result == UnityWebRequest.Result.Success && raw != null)
                {
                    raw.texture = DownloadHandlerTexture.GetContent(request);
                    raw.rectTransform.sizeDelta = size;
                }
                else
                {
                    Debug.Log("ReadNetImage2 " + url + " " + request.error);
                }
                // The request is disposed on both success and failure, after the texture is taken.
                request.Dispose();
            };
        }

        private class DelayData
        {
            public float time;
            public Action callback;
        }

        #region 单例
        private ToolsManager()
        {
        }
        public static ToolsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToolsManager();
                }
                return instance;
            }
        }
        #endregion
    }
}
