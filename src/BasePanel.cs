/*
 * Base for UI panels: a subclass stores its resource path with ABpath in its constructor, then
 * Create has UIManager build the panel object once and runs the hooks _OnInit, _OnShow and
 * _AddEvent in that order. DestroyMyself runs _OnDestroy, destroys the object and clears the
 * reference, so a later Create builds it anew.
 */
using UnityEngine;
using UnityEngine.UI;

namespace proLoveRollColor
{
    //面板等级
    public enum panelLevel
    {
        Normal,
        Tips
    }
    public class BasePanel : IBasePanel
    {
        public GameObject m_myGo;
        public Transform m_myTran;
        protected MainMono Com;
        protected string m_path;
        protected panelLevel m_level;
        //设置路径
        public void ABpath(string str)
        {
            m_path = str;
        }

        //设置层级
        public void SetLevel(panelLevel _level)
        {
            m_level = _level;
        }
        //创建自己
        public void Create(panelLevel _level)
        {
            // Uses the path stored by ABpath, so ABpath must run first; the level passed here goes
            // straight through and m_level is not read.
            __CreateMyself(m_path, _level);
        }
        //销毁方法
        public void RemoveAtAll()
        {
            _RemoveAtAll();
        }
        //销毁自己
        public void DestroyMyself()
        {
            _DestroyMyself();
        }

        public void SetCom(MainMono com)
        {
            Com = com;
        }
        public void OnShow()
        {
            _OnShow();
        }
        //创建方法
        protected virtual void __CreateMyself(string str, panelLevel level)
        {
            // Only the object creation is guarded, so a second Create on a live panel skips
            // building but reruns all three hooks.
            if (m_myGo == null)
            {
                m_myGo = UIManager.Instance.CreatePanel(str, level);

                m_myTran = m_myGo.transform;
            }
            // Order matters: subclasses find child components in _OnInit that _OnShow and
            // _AddEvent then use.
            _OnInit();
            _OnShow();
            _AddEvent();
        }
        //初始化
        protected virtual void _OnInit()
        {

        }
        //显示
        protected virtual void _OnShow()
        {

        }
        //销毁方法
        protected virtual void _RemoveAtAll()
        {
        }
        //添加监听
        protected virtual void _AddEvent()
        {

        }
        //销毁方法
        protected virtual void _OnDestroy()
        {
        }
        //销毁自己
        protected virtual void _DestroyMyself()
        {
            _OnDestroy();
            Object.Destroy(m_myGo);
            // Clearing the reference lets the next Create build a fresh object through UIManager.
            m_myGo = null;
        }
    }
}
