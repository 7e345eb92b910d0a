/*
 * Plays game sounds through AudioSource components taken from the MainMono host: one background
 * source, five pooled front sources for one-shot sounds and one front source for looping sounds.
 * SetCom must run before Init, because Init copies the sources out of Com and sets every tracked
 * clip index to -1. Callers pass integer indexes, and __GetBGAudio and __GetAudio turn each index
 * into a Resources path and load the clip. Playback is skipped when the PlayerPrefs strings
 * BGSoundSwitch or FMouseSwitch hold "false". The Cur* fields record which index each source last
 * started, so StopIndex can find the source again by index.
 */
using UnityEngine;

namespace proLoveRollColor
{
    public class AudioHandle
    {
        /// <summary>
        /// Host component that holds the AudioSource references; set by SetCom and read once in
        /// Init.
        /// </summary>
        private MainMono Com;

        /// <summary>
        /// Background source; PlayBGIndex always sets it to loop before playing.
        /// </summary>
        private AudioSource audioBg;
        /// <summary>
        /// First of five pooled one-shot sources. __PlayIndex fills them in order from audioFr to
        /// audioFr5, taking the first one that is idle.
        /// </summary>
        private AudioSource audioFr;
        private AudioSource audioFr2;
        private AudioSource audioFr3;
        private AudioSource audioFr4;
        private AudioSource audioFr5;
        /// <summary>
        /// Single source for looping sounds, so only one looped sound plays at a time.
        /// </summary>
        private AudioSource audioFrLoop;

        /// <summary>
        /// Background index last started, or -1 after Init or a stop; PlayBGIndex compares against
        /// it so the same track is not restarted.
        /// </summary>
        private int CurBgIndex;
        /// <summary>
        /// Index last started on each pooled source, or -1 when none is tracked. __GetAudio's
        /// indexes start at 0, so -1 matches no clip index.
        /// </summary>
        private int CurIndex;
        private int CurIndex2;
        private int CurIndex3;
        private int CurIndex4;
        private int CurIndex5;
        private int CurIndexLoop;

        public void PlayBGIndex(int index)
        {
            __PlayBGIndex(index);
        }
        /// <summary>
        /// loop true goes to the dedicated loop source, loop false goes to the first idle pooled
        /// source.
        /// </summary>
        public void PlayIndex(int index, bool loop)
        {
            __PlayIndex(index, loop);
        }
        public void StopIndex(int index)
        {
            __StopIndex(index);
        }
        public void SetCom(MainMono com)
        {
            Com = com;
        }
        public void Init()
        {
            __Init();
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        public void SwitchBgAudio(bool bo)
        {
            __SwitchBgAudio(bo);
        }
        public void SwitchAudio(bool bo)
        {
            __SwitchAudio(bo);
        }

        private void __Init()
        {
            // Throws if SetCom has not supplied Com first.
            audioBg = Com.m_auBG;
            audioFr = Com.m_auFront;
            audioFr2 = Com.m_auFront2;
            audioFr3 = Com.m_auFront3;
            audioFr4 = Com.m_auFront4;
            audioFr5 = Com.m_auFront5;
            audioFrLoop = Com.m_auFrontLoop;
            CurIndex = -1;
            CurIndex2 = -1;
            CurIndex3 = -1;
            CurIndex4 = -1;
            CurIndex5 = -1;
            CurIndexLoop = -1;
            CurBgIndex = -1;
        }
        private void __PlayBGIndex(int index)
        {
            // Example: PlayBGIndex(0) called twice starts the track only once.
            if (CurBgIndex == index)
            {
                return;
            }
            // This check runs before CurBgIndex is written. A call made while the switch is
            // "false" therefore leaves the old index, and a later call with the switch on still
            // plays.
            if(PlayerPrefs.GetString("BGSoundSwitch") == "false")
            {
                return;
            }
            CurBgIndex = index;
            // The source is stopped before its clip is swapped. Any index other than 0 loads a
            // null clip.
            audioBg.Stop();
            audioBg.loop = true;
            audioBg.clip = __GetBGAudio(index);
            audioBg.Play();
        }
        private void __PlayIndex(int index, bool loop = false)
        {
            // A repeated loop request for the same index is ignored only while the loop source is
            // still playing, so a stopped loop can be restarted with the same index.
            if(CurIndexLoop == index && loop)
            {
                if(audioFrLoop.isPlaying)
                {
                    return;
                }
            }
            // This switch gates looping sounds and one-shot sounds alike.
            if (PlayerPrefs.GetString("FMouseSwitch") == "false")
            {
                return;
            }
            if (loop)
            {
                // A new looping sound always replaces whatever is on audioFrLoop.
                CurIndexLoop = index;
                audioFrLoop.Stop();
                audioFrLoop.loop = loop;
                audioFrLoop.clip = __GetAudio(index);
                audioFrLoop.Play();
                return;
            }
            // Each branch returns after starting one source; if all five are busy the sound is
            // dropped without notice. Example: with audioFr and audioFr2 playing, the clip goes to
            // audioFr3 and CurIndex3 records the index.
            if (!audioFr.isPlaying)
            {
                CurIndex = index;
                audioFr.Stop();
                audioFr.loop = loop;
                audioFr.clip = __GetAudio(index);
                audioFr.Play();
                return;
            }
            if (!audioFr2.isPlaying)
            {
                CurIndex2 = index;
                audioFr2.Stop();
                audioFr2.loop = loop;
                audioFr2.clip = __GetAudio(index);
                audioFr2.Play();
                return;
            }
            if (!audioFr3.isPlaying)
            {
                CurIndex3 = index;
                audioFr3.Stop();
                audioFr3.loop = loop;
                audioFr3.clip = __GetAudio(index);
                audioFr3.Play();
                return;
            }
            if (!audioFr4.isPlaying)
            {
                CurIndex4 = index;
                audioFr4.Stop();
                audioFr4.loop = loop;
                audioFr4.clip = __GetAudio(index);
                audioFr4.Play();
                return;
            }
            if (!audioFr5.isPlaying)
            {
                CurIndex5 = index;
                audioFr5.Stop();
                audioFr5.loop = loop;
                audioFr5.clip = __GetAudio(index);
                audioFr5.Play();
                return;
            }
        }
        /// <summary>
        /// Checks the loop source first, then audioFr, audioFr2 and audioFr3, and returns at the
        /// first front match. Because front and background indexes share one int range, an index
        /// matching both a front source and CurBgIndex stops only the front one.
        /// </summary>
        private void __StopIndex(int index)
        {
            if (CurIndexLoop == index)
            {
                audioFrLoop.Stop();
                CurIndexLoop = -1;
                return;
            }
            if (CurIndex == index)
            {
                audioFr.Stop();
                CurIndex = -1;
                return;
            }
            if (CurIndex2 == index)
            {
                audioFr2.Stop();
                CurIndex2 = -1;
                return;
            }
            if (CurIndex3 == index)
            {
                audioFr3.Stop();
                CurIndex3 = -1;
                return;
            }
            if (CurBgIndex == index)
            {
                audioBg.Stop();
                CurBgIndex = -1;
            }
        }
        private void __RemoveAtAll()
        {
            // Stops and untracks every front source; the background keeps playing.
            __SwitchAudio(false);
        }
        /// <summary>
        /// true resumes whatever clip the background already holds. false stops it and clears
        /// CurBgIndex, so the next PlayBGIndex reloads and starts the track even when given the
        /// previous index.
        /// </summary>
        private void __SwitchBgAudio(bool bo)
        {
            if (bo)
            {
                audioBg.Play();
            }
            else
            {
                audioBg.Stop();
                CurBgIndex = -1;
            }
        }
        /// <summary>
        /// true calls Play on the listed sources with the clips they already hold. false stops all
        /// six front sources and resets every front index to -1.
        /// </summary>
        private void __SwitchAudio(bool bo)
        {
            if (bo)
            {
                audioFr.Play();
                audioFr2.Play();
                audioFr3.Play();
                audioFrLoop.Play();
            }
            else
            {
                audioFr.Stop();
                audioFr2.Stop();
                audioFr3.Stop();
                audioFr4.Stop();
                audioFr5.Stop();
                audioFrLoop.Stop();
                CurIndex = -1;
                CurIndex2 = -1;
                CurIndex3 = -1;
                CurIndex4 = -1;
                CurIndex5 = -1;
                CurIndexLoop = -1;
            }
        }
        private AudioClip __GetBGAudio(int index)
        {
            string path = "";
            // Only index 0 maps to a path; any other index returns null.
            if(index == 0)
            {
                path = "Audio/BGM";
            }
            if (!string.IsNullOrEmpty(path))
            {
                // Resources.Load returns null when nothing is found at the path, and the as cast
                // gives null when the asset is not an AudioClip.
                return Resources.Load(path) as AudioClip;
            }
            return null;
        }
        private AudioClip __GetAudio(int index)
        {
            string path = "";
            // Indexes 0 to 24 map to clips under Audio/ in a Resources folder. Any other index
            // falls to default, leaves path empty and returns null.
            switch (index)
            {
                case 0:
                    path = "Audio/stretching";
                    break;
                case 1:
                    path = "Audio/encourage";
                    break;
                case 2:
                    path = "Audio/settlement";
                    break;
                case 3:
                    path = "Audio/button";
                    break;
                case 4:
                    path = "Audio/hint1";
                    break;
                case 5:
                    path = "Audio/hint2";
                    break;
                case 6:
                    path = "Audio/hint3";
                    break;
                case 7:
                    path = "Audio/512";
                    break;
                case 8:
                    path = "Audio/1024";
                    break;
                case 9:
                    path = "Audio/2048";
                    break;
                case 10:
                    path = "Audio/4096";
                    break;
                case 11:
                    path = "Audio/8192";
                    break;
                case 12:
                    path = "Audio/16384";
                    break;
                case 13:
                    path = "Audio/32768";
                    break;
                case 14:
                    path = "Audio/65536";
                    break;
                case 15:
                    path = "Audio/131072";
                    break;
                case 16:
                    path = "Audio/262144";
                    break;
                case 17:
                    path = "Audio/max";
                    break;
                case 18:
                    path = "Audio/Fire";
                    break;
                case 19:
                    path = "Audio/Heare";
                    break;
                case 20:
                    path = "Audio/HitBox1";
                    break;
                case 21:
                    path = "Audio/HitBox2";
                    break;
                case 22:
                    path = "Audio/HitBox3";
                    break;
                case 23:
                    path = "Audio/Bomb";
                    break;
                case 24:
                    path = "Audio/GetMoney";
                    break;
                default:
                    break;
            }


            if (!string.IsNullOrEmpty(path))
            {
                return Resources.Load(path) as AudioClip;
            }
            return null;
        }
    }
}
