/*
 * Keeps a MainMono reference given through SetCom and forwards the public Init and RemoveAtAll
 * calls to private helpers, with Init going on to __AddEvent.
 */
using UnityEngine;

namespace proLoveRollColor
{
    public class Example
    {
        private MainMono Com;
        public void SetCom(MainMono com)
        {
            Com = com;
        }

        //只初始化一次
        public void Init()
        {
            __Init();
            
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        //事件
        #region EVENT
        private void __Init()
        {
            __AddEvent();

        }
        private void __AddEvent()
        {

        }


        private void __RemoveAtAll()
        {

        }
        #endregion
    }
}
