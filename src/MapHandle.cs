/*
 * Turns taps on a set of roll meshes into unfold and roll-up actions, and keeps the order in which
 * rolls were laid open. SetMap must run first. It reads the children of a "RollGroup" object,
 * gives each one a RollMeshHandle and uses its child position as its index. m_listOrder is the
 * shared state: each successful unfold appends an index and each roll-up removes one. After an
 * unfold the order is logged, checked for a win and used to set each roll's height. RollWinMono on
 * the group decides the line, group, mistake and next-move rules, and tips and reset drive rolls
 * through the same handles.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace proLoveRollColor {
    public class MapHandle {
        private MainMono Com;
        private GameObject go;
        private List<RollData> m_listRoll;

        /// <summary>
        /// Finds the RollData of a tapped object; a tap on anything SetMap did not build is
        /// ignored.
        /// </summary>
        private Dictionary<GameObject, RollData> m_dic;

        private RollWinMono m_winData;

        /// <summary>
        /// Indices of unfolded rolls in the order they were laid open; the last entry is the top
        /// one. An index is appended only when StartUnfold returns true.
        /// </summary>
        private List<int> m_listOrder;
        public void SetCom(MainMono com) {
            Com = com;
        }

        public void Init() {
            __Init();
        }

        public void RemoveAtAll() {
            __RemoveAtAll();
        }

        public void SetMap(GameObject obj) {
            __SetMap(obj);
        }

        public void SwitchRoll(GameObject go) {
            __SwitchRoll(go);
        }

        public void Reset() {
            __Reset();
        }

        public void OnTips() {
            __OnTips();
        }

        private void __Init() {
            __AddEvent();
        }

        private void __AddEvent() {
            
        }

        private void __SetMap(GameObject obj) {
            if (obj != null) {
                // Each call starts fresh collections, so indices restart at 0 for the new map.
                m_listRoll = new List<RollData>();
                m_dic = new Dictionary<GameObject, RollData>();
                m_listOrder = new List<int>();
                // The group is found by name, and the RollWinMono on that same object judges all
                // order rules.
                var groupTran = obj.transform.Find("RollGroup");
                m_winData = groupTran.gameObject.GetComponent<RollWinMono>();
                int index = 0;
                foreach (Transform tran in groupTran) {
                    RollData data = new RollData();
                    RollMeshHandle handle = new RollMeshHandle();
                    data.obj = tran.gameObject;
                    handle.Init(data.obj);
                    data.handle = handle;
                    // The index is the child's position under the group, so m_listRoll[index]
                    // holds that roll's data.
                    data.index = index;
                    Material mat = data.obj.GetComponent<MeshRenderer>().material;
                    data.mat = mat;
                    m_listRoll.Add(data);
                    m_dic.Add(data.obj, data);
                    index++;
                }
            }
            else {
                Debug.Log("MapHandle __SetMap obj is null");
            }
        }

        private void __SwitchRoll(GameObject go) {
            if (m_dic != null && m_dic.ContainsKey(go)) {
                var curRoll = m_dic[go];
                // A roll whose state is RollUp, even while it is still curling, is unfolded and
                // pushed onto the order. An unfolded or unfolding roll goes to the roll-up path
                // instead.
                if (curRoll.handle.IsRollUp()) {
                    if (curRoll.handle.StartUnfold()) {
                        m_listOrder.Add(curRoll.index);
                        __ShowOrder();
                        // The win check sees the new entry, and heights are set from the updated
                        // list.
                        __CheckWin();
                        __CheckFloor();
                    }
                }
                else {
                    __RollUpSameLineCeilSide(curRoll.index);
                }
            }
        }

        private void __RollUpSameLineCeilSide(int clickNum) {
            // Only a roll already in the order can trigger roll-ups, and its position there is the
            // lowest position checked.
            if (m_listOrder != null && m_listOrder.Count > 0 && m_listOrder.Contains(clickNum)) {
                int clickIndex = m_listOrder.IndexOf(clickNum);
                __CheckSameLineAndRollUp(clickNum, clickIndex);
            }
        }

        private void __CheckSameLineAndRollUp(int clickNum, int clickIndex) {
            if (m_listOrder != null && m_listOrder.Count > clickIndex) {
                // Checking starts at the top of the order and walks down to the tapped roll's
                // position.
                __DelayRollUpCheck(m_listOrder.Count - 1, clickNum, clickIndex);
            }
        }

        /// <summary>
        /// Walks the order from curCheckIndex down to clickIndex. Each entry that RollWinMono puts
        /// on a line with the tapped roll is rolled up and removed, and the next check waits 0.3 s;
        /// other entries are skipped at once. Example: order [4,1,7,2] and a tap on 1 (clickIndex
        /// 1) checks 2, then 7, then 1 itself. Removing from the top down leaves the positions of
        /// unchecked entries unchanged.
        /// </summary>
        private void __DelayRollUpCheck(int curCheckIndex, int clickNum, int clickIndex) {
            // Taps or tips during a delay can shorten the list, so the position is checked again
            // before it is used.
            if (m_listOrder != null && m_listOrder.Count > curCheckIndex) {
                // canRollUp is true only when every entry between the tapped roll and the checked
                // one shares the tapped roll's group.
                bool canRollUp = __NeedCheckSameGroup(curCheckIndex, clickNum, clickIndex);
                if (m_winData.CheckSameLine(clickNum, m_listOrder[curCheckIndex], canRollUp)) {
                    m_listRoll[m_listOrder[curCheckIndex]].handle.StartRollUp();
                    m_listOrder.RemoveAt(curCheckIndex);
                    __ShowOrder();
                    ToolsManager.Instance.DelayCall(0.3f, () => {
                        if (--curCheckIndex >= clickIndex) {
                            __DelayRollUpCheck(curCheckIndex, clickNum, clickIndex);
                        }
                    });
                }
                else {
                    if (--curCheckIndex >= clickIndex) {
                        __DelayRollUpCheck(curCheckIndex, clickNum, clickIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Rolls up from the given position down to 0, one every 0.3 s; position 3 takes about 0.9
        /// s before the last one starts. A position past the top, left by taps or a second reset
        /// meanwhile, moves down to the top.
        /// </summary>
        private void __RollUpIndex(int index) {
            m_listRoll[m_listOrder[index]].handle.StartRollUp();
            m_listOrder.RemoveAt(index);
            ToolsManager.Instance.DelayCall(0.3f, () => {
                if (index > 0 && m_listOrder.Count > 0) {
                    __RollUpIndex(Math.Min(--index, m_listOrder.Count - 1));
                }
            });
        }

        /// <summary>
        /// Checks positions from clickIndex up to, but not including, curCheckIndex; an empty
        /// range, as for the tapped roll itself, gives true.
        /// </summary>
        private bool __NeedCheckSameGroup(int curCheckIndex, int clickNum, int clickIndex) {
            for (int i = clickIndex; i < curCheckIndex; i++) {
                if (!m_winData.SameGroup(clickNum, m_listOrder[i])) {
                    return false;
                }
            }

            return true;
        }

        private void __CheckFloor() {
            for (int i = 0; i < m_listOrder.Count; i++) {
                var curRoll = m_listRoll[m_listOrder[i]];
                var tran = curRoll.obj.transform;
                Vector3 pos = tran.localPosition;
                // Each later roll sits 0.02 higher than the one before it; the third in order (i =
                // 2) gets y = 0.04.
                pos.y = i * 0.02f;
                tran.localPosition = pos;
            }
        }

        private void __CheckWin() {
            // The win check runs only once every roll is in the order.
            if (m_listOrder != null && m_listOrder.Count >= m_listRoll.Count && m_winData != null) {
                Debug.Log("开始检查胜利");
                m_winData.CheckWin(m_listOrder);
            }
        }

        private void __ShowOrder() {
            // For the order [3,0,2] this logs "str:3,0,2,".
            string str = "";
            for (int i = 0; i < m_listOrder.Count; i++) {
                str += m_listOrder[i] + ",";
            }
            Debug.Log("str:" + str);
        }

        private void __OnTips() {
            if (m_listOrder != null && m_winData != null) {
                // With rolls laid open, a mistake found by RollWinMono is undone first, and only
                // when there is none is one correct roll opened. With none laid open, the next
                // correct roll is opened.
                if (m_listOrder.Count > 0) {
                    var wrongIndex = __CheckOrder();
                    if (wrongIndex != -1) {
                        __RollUpTopOnLine(wrongIndex);
                    }
                    else {
                        __UnfoldOneTrue();
                    }
                }
                else if (m_listOrder.Count <= 0) {
                    __UnfoldOneTrue();
                }
            }
        }

        private void __UnfoldOneTrue() {
            if (m_winData != null) {
                // CheckNextUnfold returns a roll index or -1; after a successful unfold the same
                // steps as a tap follow.
                var index = m_winData.CheckNextUnfold(m_listOrder);
                Debug.Log("找到索引:" + index);
                if (index != -1) {
                    if (m_listRoll[index].handle.StartUnfold()) {
                        m_listOrder.Add(index);
                        __ShowOrder();
                        __CheckWin();
                        __CheckFloor();
                    }
                }
                else {
                    Debug.Log("未找到可展开");
                }
            }
            else {
                Debug.Log(" MapHandle _UnfoldOneTrue m_winData is null");
            }
        }

        private int __CheckOrder() {
            // -1 means no mistake; any other value is passed to __RollUpTopOnLine.
            var wrongIndex = m_winData.CheckMistake(m_listOrder);
            Debug.Log("错的是:" + wrongIndex);
            return wrongIndex;
        }

        /// <summary>
        /// Scans from the top of the order and rolls up only the first roll that RollWinMono puts
        /// on a line with misIndex, so one tip undoes one roll.
        /// </summary>
        private void __RollUpTopOnLine(int misIndex) {
            if (m_winData != null) {
                for (int i = m_listOrder.Count - 1; i >= 0; i--) {
                    if (m_winData.CheckSameLine(m_listOrder[i], misIndex, true)) {
                        m_listRoll[m_listOrder[i]].handle.StartRollUp();
                        m_listOrder.RemoveAt(i);
                        __ShowOrder();
                        break;
                    }
                }
            }
            else {
                Debug.Log("MapHandle __RollUpTopOnLine m_winData is null");
            }
        }

        private void __RemoveAtAll() {
            if (m_listRoll != null) {
                foreach (var data in m_listRoll) {
                    // Unregisters each handle's per-frame update, which stops its animation.
                    data.handle.RemoveAtAll();
                }
            }
        }

        private void __Reset() {
            if (m_listOrder != null && m_listOrder.Count > 0) {
                // Starts with the top roll; __RollUpIndex then works down the order.
                __RollUpIndex(m_listOrder.Count - 1);
            }
        }
    }
}
