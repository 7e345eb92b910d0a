/*
 * Moves, rotates and reconfigures the main camera, mostly through DOTween tweens. The constructor
 * captures Camera.main once, so later calls keep using that camera. m_isMoveing acts as a lock:
 * while a DOMove started by DoTweenMove is running, SetCameraPos and further animated moves are
 * ignored. The two SetMandatory methods release that lock by pausing the tween and setting the
 * transform directly. Com is read only by the int overload of __SetCameraBgColor.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace proLoveRollColor
{

    public class CameraHandle
    {
        private Camera m_camMain;
        /// <summary>
        /// True from the start of a DoTweenMove until its OnComplete runs or a SetMandatory call
        /// clears it.
        /// </summary>
        private bool m_isMoveing;
        private MainMono Com;
        /// <summary>
        /// The last position tween, kept so the SetMandatory calls can pause it; the rotation tween
        /// is not stored.
        /// </summary>
        private Tweener tweener;

        /// <summary>
        /// Set to (0,10,0) by the constructor and replaced by AnimSetToPos2.
        /// </summary>
        private Vector3 m_v3TargetPos;
        public CameraHandle()
        {
            m_camMain = Camera.main;
            m_v3TargetPos = new Vector3(0, 10, 0);
        }
        public void SetDefault()
        {
            __SetDefault();
        }
        public void SetCameraPos(Vector3 pos)
        {
            __SetCamera(pos);
        }
        public void SetMandatoryCamera(Vector3 pos)
        {
            __SetMandatoryCamera(pos);
        }
        public void SetMandatoryCameraRota(Vector3 pos)
        {
            __SetMandatoryCameraRota(pos);
        }

        /// <summary>
        /// Without a rotation argument, the camera is also tweened to Euler (0,0,0) alongside the
        /// move.
        /// </summary>
        public void AnimSetToPos(Vector3 pos, float time, Action callback = null)
        {
            __AnimSetToPos(pos, time, Vector3.zero, callback);
        }
        public void AnimSetToPos(Vector3 pos, float time, Vector3 rota, Action callback = null)
        {
            __AnimSetToPos(pos, time, rota, callback);
        }
        public void AnimSetToPos2(Vector3 pos)
        {
            __AnimSetToPos2(pos);
        }

        public void SetCom(MainMono com)
        {
            Com = com;
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        public void SetFieldOfView(float view, float time)
        {
            __SetFieldOfView(view, time);
        }

        public void SetCameraBgColor(Color col)
        {
            __SetCameraBgColor(col);
        }

        public void FixedUpdate()
        {
            __FixedUpdate();
        }

        private void __FixedUpdate()
        {
        }

        /// <summary>
        /// Ignored while a tween runs. Within 0.3 units the camera snaps; farther away it tweens
        /// over 0.2 s and rotates to (0,0,0). Example: from (0,0,-10), a target of (0,0.2,-10)
        /// snaps, while (0,1,-10) tweens.
        /// </summary>
        private void __SetCamera(Vector3 pos)
        {
            if (!m_isMoveing)
            {
                if(Vector3.Distance(m_camMain.transform.position, pos) < 0.3f)
                {
                    m_camMain.transform.position = pos;
                }
                else
                {
                    AnimSetToPos(pos, 0.2f);
                }
            }
        }
        private void __SetMandatoryCamera(Vector3 pos)
        {
            // Only the position tween is paused. Clearing the reference and the lock lets the next
            // move start at once.
            tweener?.Pause();
            tweener = null;
            m_isMoveing = false;
            m_camMain.transform.position = pos;
        }
        private void __SetMandatoryCameraRota(Vector3 rota)
        {
            tweener?.Pause();
            tweener = null;
            m_isMoveing = false;
            m_camMain.transform.rotation = Quaternion.Euler(rota);
        }

        private void __SetDefault()
        {
            m_camMain.transform.position = new Vector3(0, 0, -10);
            m_camMain.transform.rotation = Quaternion.Euler(Vector3.zero);
        }
        private void __AnimSetToPos(Vector3 pos, float time, Vector3 rota, Action callback = null)
        {
            DoTweenMove(pos, rota, time, callback);
        }
        private void __AnimSetToPos2(Vector3 pos)
        {
            m_v3TargetPos = pos;
        }

        /// <summary>
        /// Move and rotate start together with the same duration. Only the move's OnComplete clears
        /// the lock and fires callback. A call made while a move is running is dropped, and its
        /// callback never runs.
        /// </summary>
        private void DoTweenMove(Vector3 pos, Vector3 rota, float time, Action callback = null)
        {
            if (!m_isMoveing)
            {
                m_isMoveing = true;
                tweener = m_camMain.transform.DOMove(pos, time).OnComplete(() => 
                {
                    m_isMoveing = false;
                    callback?.Invoke();
                });
                m_camMain.transform.DORotate(rota, time);
            }
        }

        private void __SetFieldOfView(float view, float time)
        {
            // The local current serves as the tween's getter and setter state. OnComplete writes
            // the exact target, and an equal value returns early. Overlapping calls are not
            // cancelled.
            float current = m_camMain.fieldOfView;
            if(current == view)
            {
                return;
            }
            DOTween.To(() => current, (v) => { current = v; m_camMain.fieldOfView = v; }, view, time).OnComplete(() => 
             {
                 m_camMain.fieldOfView = view;
             });
        }
        private void __SetCameraBgColor(int guan)
        {
            if(m_camMain != null && Com != null && Com.defaultHouseBgColor != null && Com.defaultHouseBgColor.Length >= guan)
            {
                m_camMain.backgroundColor = Com.defaultHouseBgColor[guan - 1];
            }
        }
        private void __SetCameraBgColor(Color col)
        {
            if (m_camMain)
            {
                m_camMain.backgroundColor = col;
            }
        }
        private void __RemoveAtAll() 
        {
        }
    }
}
