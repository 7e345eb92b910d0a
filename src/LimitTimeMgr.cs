using UnityEngine;

namespace proLoveRollColor
{
    /// <summary>
    /// Paces the envelope rain: after a rain the button waits ten minutes of game time.
    /// </summary>
    public class LimitTimeMgr : Singleton<LimitTimeMgr>
    {
        private const float m_flRainWait = 600;
        private bool m_isRainTimeKept;
        private float m_flRainTime;

        public void SetRainTime()
        {
            __SetRainTime();
        }

        public bool CheckIsOpenRainBtn()
        {
            return __CheckIsOpenRainBtn();
        }

        private void __SetRainTime()
        {
            m_isRainTimeKept = true;
            m_flRainTime = Time.time;
        }

        /// <summary>
        /// True when no rain time is kept or ten minutes have passed since it.
        /// </summary>
        private bool __CheckIsOpenRainBtn()
        {
            return !m_isRainTimeKept || Time.time - m_flRainTime >= m_flRainWait;
        }
    }
}
