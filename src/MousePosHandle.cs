/*
 * Turns left-button presses into one pick of a scene object. Init registers __Update with
 * MainManager's per-frame list. A press records whether the pointer is over UI and arms a click
 * flag. While the button is held, a press not over UI that is still armed casts a ray from the
 * main camera up to 100 units. The first hit disarms the flag and hands the object to
 * MainManager.RollSwitch, and release clears the UI flag.
 */
using UnityEngine;

namespace proLoveRollColor
{
    // -------------------------------------------------------------------
    //  鼠标管理
    // -------------------------------------------------------------------
    public class MousePosHandle
    {
        private MainMono Com;
        Vector2 m_v2Scene;
        Vector3 targetScreenPoint;
        float m_v2MousePosX;
        bool m_isEnterUI;//是否点击UI
        bool m_IsClick;
        #region 外部接口
        public void Init()
        {
            __Init();
        }
        public void SetCom(MainMono com)
        {
            __SetCom(com);
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        #endregion

        #region 内部接口
        public void __Init()
        {
            MainManager.Instance.RegisterUpdate(__Update);
            // Screen size is read once here, so later resolution changes are not seen.
            m_v2Scene = new Vector2(Screen.width,Screen.height);
        }
        public void __SetCom(MainMono com)
        {
            Com = com;
        }
        private void __Update()
        {
           __ClickHandle();
        }
        private void __ClickHandle()
        {
            if (Input.GetMouseButtonDown(0))
            {
                __EnterUICheck();
                // One press triggers RollSwitch at most once, since the flag clears on the first
                // hit; until then each held frame casts again, so dragging onto an object still
                // picks it.
                m_IsClick = true;
            }

            if (Input.GetMouseButton(0))
            {
                // A press that started over UI blocks scene picks for the whole hold, even after
                // the pointer leaves the UI.
                if (!m_isEnterUI && m_IsClick)
                {
                    RaycastHit hit;
                    Debug.Log(111);
                    if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100) && hit.collider != null)
                    {
                        m_IsClick = false;
                        GameObject targetObj = hit.collider.gameObject;
                        Debug.Log("点了啥:" + targetObj);
                        MainManager.Instance.RollSwitch(targetObj);
                    }
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                m_isEnterUI = false;
            }
        }
        //判断是否点击UI
        private void __EnterUICheck()
        {
            // With no touch, as with a mouse, -1 asks about the mouse pointer.
            int fingerId = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;
            // Needs an EventSystem in the scene, since EventSystem.current is read without a null
            // check.
            m_isEnterUI = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerId);
        }
        private void __RemoveAtAll()
        {
        }
        #endregion
    }
    // -------------------------------------------------------------------
    //  鼠标管理
    // -------------------------------------------------------------------
}
