/*
 * Judges an ordered list of ints against five lines, A to E, each made of five floor lists filled
 * in the inspector. Start joins each line's floors into one list and maps every number to a floor
 * tag such as "A3". CheckSameLine and CheckNextUnfold read only those built structures, so Start
 * must run before them. CheckWin first compares the order with the m_Special strings, then walks
 * the order from its end, removing each number from copied floors top-down, and calls
 * MainManager.Instance.WinHandle when every entry was removed. CheckMistake walks the order
 * forward, bottom-up, through the same kind of copies and returns the first number that fits
 * nowhere.
 */
using System.Collections.Generic;
using UnityEngine;

namespace proLoveRollColor
{
    public class RollWinMono : MonoBehaviour
    {
        /// <summary>
        /// Floor lists of line A. Floor1 through Floor5 become indexes 0 to 4 in the copied line
        /// lists, and index 4 is the top that __CheckWin searches first. Each of the 25 lists must
        /// be non-null, since Start passes it to AddRange and the checks copy it with the List
        /// constructor, and both throw on null.
        /// </summary>
        public List<int> A_Floor1;
        public List<int> A_Floor2;
        public List<int> A_Floor3;
        public List<int> A_Floor4;
        public List<int> A_Floor5;

        /// <summary>
        /// Lines B to E repeat A's layout. CheckWin and CheckMistake try A first, then B, C, D and
        /// E, and stop at the first line that takes the number.
        /// </summary>
        public List<int> B_Floor1;
        public List<int> B_Floor2;
        public List<int> B_Floor3;
        public List<int> B_Floor4;
        public List<int> B_Floor5;

        public List<int> C_Floor1;
        public List<int> C_Floor2;
        public List<int> C_Floor3;
        public List<int> C_Floor4;
        public List<int> C_Floor5;

        public List<int> D_Floor1;
        public List<int> D_Floor2;
        public List<int> D_Floor3;
        public List<int> D_Floor4;
        public List<int> D_Floor5;

        public List<int> E_Floor1;
        public List<int> E_Floor2;
        public List<int> E_Floor3;
        public List<int> E_Floor4;
        public List<int> E_Floor5;

        /// <summary>
        /// Each entry is an order written as its numbers joined by commas with no spaces, such as
        /// "3,7,12". An exact match with the current order wins at once in __CheckWin.
        /// </summary>
        public List<string> m_Special;//特殊通关
        /// <summary>
        /// Each line's five floors joined in Floor1-to-Floor5 order; built in Start and read by
        /// __CheckSameLine and __CheckNextUnfold.
        /// </summary>
        private List<int> m_ATotleLine;
        private List<int> m_BTotleLine;
        private List<int> m_CTotleLine;
        private List<int> m_DTotleLine;
        private List<int> m_ETotleLine;
        /// <summary>
        /// Counts removals made by __FromNumCheckLine. __CheckWin zeroes it before each walk and
        /// compares it with the order length afterward.
        /// </summary>
        private int m_matchCount = 0;//记录消除次数

        /// <summary>
        /// Maps each number to the tag of the first floor that lists it, such as "B2". A number
        /// listed again on a later floor keeps its first tag and is only logged.
        /// </summary>
        public Dictionary<int, string> m_dicGroup;

        public bool CheckSameLine(int index1, int index2, bool sameGroup)
        {
            return __CheckSameLine(index1, index2, sameGroup);
        }

        /// <summary>
        /// The order passed in is copied before any removal, so the caller's list is not altered by
        /// the check.
        /// </summary>
        public void CheckWin(List<int> m_listOrder)
        {
            __CheckWin(m_listOrder);
        }

        /// <summary>
        /// Returns -1 for a null or empty order, or when every entry fits. Otherwise it returns the
        /// first entry that fits no open floor at the moment it is reached.
        /// </summary>
        public int CheckMistake(List<int> Order)
        {
            return __CheckMistake(Order);
        }

        public int CheckNextUnfold(List<int> Order) {
            return __CheckNextUnfold(Order);
        }

        /// <summary>
        /// 是不是相同的
        /// </summary>
        /// <param name="index"></param>
        /// <param name="otherIndex"></param>
        /// <returns></returns>
        public bool SameGroup(int index, int otherIndex)
        {
            return __SameGroup(index,otherIndex);
        }

        // Use this for initialization
        void Start()
        {
            // Start runs once, so later edits to the floor lists are seen by __CheckWin,
            // __CheckMistake1 and __SameGroup, which read the floors directly, but not by the
            // joined lines or m_dicGroup.
            m_ATotleLine = new List<int>();
            m_ATotleLine.AddRange(A_Floor1);
            m_ATotleLine.AddRange(A_Floor2);
            m_ATotleLine.AddRange(A_Floor3);
            m_ATotleLine.AddRange(A_Floor4);
            m_ATotleLine.AddRange(A_Floor5);

            m_BTotleLine = new List<int>();
            m_BTotleLine.AddRange(B_Floor1);
            m_BTotleLine.AddRange(B_Floor2);
            m_BTotleLine.AddRange(B_Floor3);
            m_BTotleLine.AddRange(B_Floor4);
            m_BTotleLine.AddRange(B_Floor5);

            m_CTotleLine = new List<int>();
            m_CTotleLine.AddRange(C_Floor1);
            m_CTotleLine.AddRange(C_Floor2);
            m_CTotleLine.AddRange(C_Floor3);
            m_CTotleLine.AddRange(C_Floor4);
            m_CTotleLine.AddRange(C_Floor5);


            m_DTotleLine = new List<int>();
            m_DTotleLine.AddRange(D_Floor1);
            m_DTotleLine.AddRange(D_Floor2);
            m_DTotleLine.AddRange(D_Floor3);
            m_DTotleLine.AddRange(D_Floor4);
            m_DTotleLine.AddRange(D_Floor5);


            m_ETotleLine = new List<int>();
            m_ETotleLine.AddRange(E_Floor1);
            m_ETotleLine.AddRange(E_Floor2);
            m_ETotleLine.AddRange(E_Floor3);
            m_ETotleLine.AddRange(E_Floor4);
            m_ETotleLine.AddRange(E_Floor5);


            // Tags are added from A1 through E5 in order, so for a number listed twice the earlier
            // floor in this sequence owns it.
            m_dicGroup = new Dictionary<int, string>();
            __GroupCount(A_Floor1, "A1");
            __GroupCount(A_Floor2, "A2");
            __GroupCount(A_Floor3, "A3");
            __GroupCount(A_Floor4, "A4");
            __GroupCount(A_Floor5, "A5");
            __GroupCount(B_Floor1, "B1");
            __GroupCount(B_Floor2, "B2");
            __GroupCount(B_Floor3, "B3");
            __GroupCount(B_Floor4, "B4");
            __GroupCount(B_Floor5, "B5");
            __GroupCount(C_Floor1, "C1");
            __GroupCount(C_Floor2, "C2");
            __GroupCount(C_Floor3, "C3");
            __GroupCount(C_Floor4, "C4");
            __GroupCount(C_Floor5, "C5");
            __GroupCount(D_Floor1, "D1");
            __GroupCount(D_Floor2, "D2");
            __GroupCount(D_Floor3, "D3");
            __GroupCount(D_Floor4, "D4");
            __GroupCount(D_Floor5, "D5");
            __GroupCount(E_Floor1, "E1");
            __GroupCount(E_Floor2, "E2");
            __GroupCount(E_Floor3, "E3");
            __GroupCount(E_Floor4, "E4");
            __GroupCount(E_Floor5, "E5");
        }

        private void __GroupCount(List<int> list,string str) {
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Dictionary.Add throws on a repeated key, so the key is checked first and a
                    // repeat is logged instead of replacing the earlier tag.
                    if (!m_dicGroup.ContainsKey(list[i]))
                    {
                        m_dicGroup.Add(list[i], str);
                    }
                    else {
                        Debug.Log("发现重复元素:"+list[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Scans floors from the top (index 4) down and considers only floors at or below
        /// maxFloor. The first copy of curNum found is removed, curNum becomes -1 and m_matchCount
        /// goes up by one. An empty or just-emptied floor lowers the bound, but only for the rest
        /// of this call.
        /// </summary>
        private void __FromNumCheckLine(ref int curNum, List<List<int>> line, int maxFloor, string str)
        {
            // Floor i is searched only when i is at least maxFloor. Starting from 4, only the top
            // floor is open, and each floor found empty, or emptied by this removal, lowers
            // maxFloor by one and opens the floor below. maxFloor is a value parameter, so every
            // call restarts at the caller's 4. The copied floors stay emptied between calls,
            // though, so earlier removals keep the lower floors open.
            for (var i = line.Count - 1; i >= 0; i--)
            {
                if (maxFloor <= i)//#当前行小于找到的可返回的行。 跳过 无限返回。
                {
                    if (line[i] != null && line[i].Count > 0)
                    {
                        for (var j = line[i].Count - 1; j >= 0; j--)
                        {
                            // After a match curNum becomes -1, and the caller's checks on -1 then
                            // skip the later lines for this entry.
                            if (curNum == line[i][j])
                            {
                                line[i].Remove(curNum);
                                curNum = -1;
                                m_matchCount++;
                                // A floor that still holds numbers keeps the bound, so the floor
                                // below stays closed. Only an emptied floor opens it.
                                if (line[i].Count > 0)
                                {
                                    break;//查找下条
                                }
                                maxFloor = i - 1;

                                break;
                            }
                        }
                    }
                    else
                    {
                        maxFloor = i - 1;

                    }
                }

            }
        }

        public void __CheckWin(List<int> m_listOrder)
        {
            // The special check runs on the raw order before any floor is copied, so a matching
            // m_Special entry wins even when the floors would reject the order.
            if (__CheckSpecial(m_listOrder))
            {
                Debug.Log("特殊胜利");
                MainManager.Instance.WinHandle();
                return;
            }
            // Copies leave the inspector floors untouched. Removals made while walking this order
            // carry over between its entries and are dropped when the method returns.
            var m_curList = new List<int>(m_listOrder);

            var m_NumA1 = new List<int>(A_Floor1);
            var m_NumA2 = new List<int>(A_Floor2);
            var m_NumA3 = new List<int>(A_Floor3);
            var m_NumA4 = new List<int>(A_Floor4);
            var m_NumA5 = new List<int>(A_Floor5);
            var m_CurALine = new List<List<int>>();
            m_CurALine.Add(m_NumA1);
            m_CurALine.Add(m_NumA2);
            m_CurALine.Add(m_NumA3);
            m_CurALine.Add(m_NumA4);
            m_CurALine.Add(m_NumA5);

            var m_NumB1 = new List<int>(B_Floor1);
            var m_NumB2 = new List<int>(B_Floor2);
            var m_NumB3 = new List<int>(B_Floor3);
            var m_NumB4 = new List<int>(B_Floor4);
            var m_NumB5 = new List<int>(B_Floor5);
            var m_CurBLine = new List<List<int>>();
            m_CurBLine.Add(m_NumB1);
            m_CurBLine.Add(m_NumB2);
            m_CurBLine.Add(m_NumB3);
            m_CurBLine.Add(m_NumB4);
            m_CurBLine.Add(m_NumB5);

            var m_NumC1 = new List<int>(C_Floor1);
            var m_NumC2 = new List<int>(C_Floor2);
            var m_NumC3 = new List<int>(C_Floor3);
            var m_NumC4 = new List<int>(C_Floor4);
            var m_NumC5 = new List<int>(C_Floor5);
            var m_CurCLine = new List<List<int>>();
            m_CurCLine.Add(m_NumC1);
            m_CurCLine.Add(m_NumC2);
            m_CurCLine.Add(m_NumC3);
            m_CurCLine.Add(m_NumC4);
            m_CurCLine.Add(m_NumC5);

            var m_NumD1 = new List<int>(D_Floor1);
            var m_NumD2 = new List<int>(D_Floor2);
            var m_NumD3 = new List<int>(D_Floor3);
            var m_NumD4 = new List<int>(D_Floor4);
            var m_NumD5 = new List<int>(D_Floor5);
            var m_CurDLine = new List<List<int>>();
            m_CurDLine.Add(m_NumD1);
            m_CurDLine.Add(m_NumD2);
            m_CurDLine.Add(m_NumD3);
            m_CurDLine.Add(m_NumD4);
            m_CurDLine.Add(m_NumD5);

            var m_NumE1 = new List<int>(E_Floor1);
            var m_NumE2 = new List<int>(E_Floor2);
            var m_NumE3 = new List<int>(E_Floor3);
            var m_NumE4 = new List<int>(E_Floor4);
            var m_NumE5 = new List<int>(E_Floor5);
            var m_CurELine = new List<List<int>>();
            m_CurELine.Add(m_NumE1);
            m_CurELine.Add(m_NumE2);
            m_CurELine.Add(m_NumE3);
            m_CurELine.Add(m_NumE4);
            m_CurELine.Add(m_NumE5);

            // Every line starts with only its top floor, index 4, open.
            var LineAMaxFlool = 4;
            var LineBMaxFlool = 4;
            var LineCMaxFlool = 4;
            var LineDMaxFlool = 4;
            var LineEMaxFlool = 4;
            m_matchCount = 0;
            // The order is walked from its last entry back, so the last entry must sit on a top
            // floor. With A_Floor5 = {7} and A_Floor4 = {3}, and no other line listing these
            // numbers, the order [3, 7] removes 7 first, which empties index 4, and then finds 3
            // on index 3: two matches for two entries, a win. The order [7, 3] tries 3 while 7
            // still fills index 4, finds nothing, and ends with one match.
            for (var i = m_curList.Count - 1; i >= 0; i--)
            {
                var curNum = m_curList[i];
                __FromNumCheckLine(ref curNum, m_CurALine, LineAMaxFlool, "A");
                // A number that no line accepts is skipped and adds no match, which alone keeps
                // the count below the order length.
                if (curNum != -1) {
                    __FromNumCheckLine(ref curNum, m_CurBLine, LineBMaxFlool, "B");
                }
                if (curNum != -1)
                {
                    __FromNumCheckLine(ref curNum, m_CurCLine, LineCMaxFlool, "C");
                }
                if (curNum != -1)
                {
                    __FromNumCheckLine(ref curNum, m_CurDLine, LineDMaxFlool, "D");
                }
                if (curNum != -1)
                {
                    __FromNumCheckLine(ref curNum, m_CurELine, LineEMaxFlool, "E");
                }

            }
            // An empty order that misses m_Special gives 0 >= 0 and wins here.
            if (m_matchCount >= m_listOrder.Count)
            {
                //胜利处理
                MainManager.Instance.WinHandle();
            }
        }

        /// <summary>
        /// True when some single floor list holds both numbers, so a number paired with itself is
        /// true on any floor that lists it. This reads the floor lists directly rather than
        /// m_dicGroup, so a number repeated on two floors matches partners on both.
        /// </summary>
        private bool __SameGroup(int Index1, int Index2)
        {
            if (
                (A_Floor1.Contains(Index1) && A_Floor1.Contains(Index2))
                || (A_Floor2.Contains(Index1) && A_Floor2.Contains(Index2))
                || (A_Floor3.Contains(Index1) && A_Floor3.Contains(Index2))
                || (A_Floor4.Contains(Index1) && A_Floor4.Contains(Index2))
                || (A_Floor5.Contains(Index1) && A_Floor5.Contains(Index2))

                || (B_Floor1.Contains(Index1) && B_Floor1.Contains(Index2))
                || (B_Floor2.Contains(Index1) && B_Floor2.Contains(Index2))
                || (B_Floor3.Contains(Index1) && B_Floor3.Contains(Index2))
                || (B_Floor4.Contains(Index1) && B_Floor4.Contains(Index2))
                || (B_Floor5.Contains(Index1) && B_Floor5.Contains(Index2))

                || (C_Floor1.Contains(Index1) && C_Floor1.Contains(Index2))
                || (C_Floor2.Contains(Index1) && C_Floor2.Contains(Index2))
                || (C_Floor3.Contains(Index1) && C_Floor3.Contains(Index2))
                || (C_Floor4.Contains(Index1) && C_Floor4.Contains(Index2))
                || (C_Floor5.Contains(Index1) && C_Floor5.Contains(Index2))

                || (D_Floor1.Contains(Index1) && D_Floor1.Contains(Index2))
                || (D_Floor2.Contains(Index1) && D_Floor2.Contains(Index2))
                || (D_Floor3.Contains(Index1) && D_Floor3.Contains(Index2))
                || (D_Floor4.Contains(Index1) && D_Floor4.Contains(Index2))
                || (D_Floor5.Contains(Index1) && D_Floor5.Contains(Index2))

                || (E_Floor1.Contains(Index1) && E_Floor1.Contains(Index2))
                || (E_Floor2.Contains(Index1) && E_Floor2.Contains(Index2))
                || (E_Floor3.Contains(Index1) && E_Floor3.Contains(Index2))
                || (E_Floor4.Contains(Index1) && E_Floor4.Contains(Index2))
                || (E_Floor5.Contains(Index1) && E_Floor5.Contains(Index2))
            )
            {
                return true;
                
            }
            return false;
        }

        /// <summary>
        /// False when m_Special is null or empty; otherwise the result of __CheckSpecialSame.
        /// </summary>
        private bool __CheckSpecial(List<int> list) {
            if (m_Special != null && m_Special.Count > 0)
            {
                if (__CheckSpecialSame(m_Special, list))
                {
                    return true;
                }
                else {
                    return false;
                }
            }
            else {
                return false;
            }
        }

        private bool __CheckSpecialSame(List<string> strs, List<int> list) {
            if (list != null && list.Count > 0)
            {
                // Joins the order with commas and no trailing comma, so [3, 7, 12] becomes
                // "3,7,12". A null or empty order returns false before any comparison.
                var value = "";
                for (int i = 0; i < list.Count; i++)
                {
                    value += list[i];
                    if (i < list.Count - 1)
                    {
                        value += ",";
                    }
                }
                // The comparison is exact and ordinal, so added spaces, or the same numbers in
                // another order, do not match.
                for (int i = 0; i < strs.Count; i++)
                {
                    if (strs[i] == value)
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Both numbers must appear in the same joined line A to E, on any floors. With sameGroup
        /// set, two different numbers with the same floor tag in m_dicGroup are refused and logged,
        /// while a number paired with itself still passes. Example: 4 and 9 both tagged "A2" give
        /// false with sameGroup true and true with it false, and 4 on A2 with 9 on A3 give true
        /// either way.
        /// </summary>
        private bool __CheckSameLine(int index1, int index2, bool sameGroup)
        {
            if (
                (m_ATotleLine.Contains(index1) && m_ATotleLine.Contains(index2))
                || (m_BTotleLine.Contains(index1) && m_BTotleLine.Contains(index2))
                || (m_CTotleLine.Contains(index1) && m_CTotleLine.Contains(index2))
                || (m_DTotleLine.Contains(index1) && m_DTotleLine.Contains(index2))
                || (m_ETotleLine.Contains(index1) && m_ETotleLine.Contains(index2))
            )
            {
                if (sameGroup == true)
                {
                    if (m_dicGroup.ContainsKey(index1) && m_dicGroup.ContainsKey(index2) && m_dicGroup[index1] == m_dicGroup[index2] && index1 != index2)
                    {
                        Debug.Log("同级");
                        return false;
                    }
                    return true;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private int __CheckMistake(List<int> Order) {
            if (Order != null && Order.Count > 0)
            {
                return __CheckMistake1(Order);
            }
            return -1;
        }

        private int __CheckMistake1(List<int> m_listOrder)
        {
            var m_curList = new List<int>(m_listOrder);

            var m_NumA1 = new List<int>(A_Floor1);
            var m_NumA2 = new List<int>(A_Floor2);
            var m_NumA3 = new List<int>(A_Floor3);
            var m_NumA4 = new List<int>(A_Floor4);
            var m_NumA5 = new List<int>(A_Floor5);
            var m_CurALine = new List<List<int>>();
            m_CurALine.Add(m_NumA1);
            m_CurALine.Add(m_NumA2);
            m_CurALine.Add(m_NumA3);
            m_CurALine.Add(m_NumA4);
            m_CurALine.Add(m_NumA5);

            var m_NumB1 = new List<int>(B_Floor1);
            var m_NumB2 = new List<int>(B_Floor2);
            var m_NumB3 = new List<int>(B_Floor3);
            var m_NumB4 = new List<int>(B_Floor4);
            var m_NumB5 = new List<int>(B_Floor5);
            var m_CurBLine = new List<List<int>>();
            m_CurBLine.Add(m_NumB1);
            m_CurBLine.Add(m_NumB2);
            m_CurBLine.Add(m_NumB3);
            m_CurBLine.Add(m_NumB4);
            m_CurBLine.Add(m_NumB5);

            var m_NumC1 = new List<int>(C_Floor1);
            var m_NumC2 = new List<int>(C_Floor2);
            var m_NumC3 = new List<int>(C_Floor3);
            var m_NumC4 = new List<int>(C_Floor4);
            var m_NumC5 = new List<int>(C_Floor5);
            var m_CurCLine = new List<List<int>>();
            m_CurCLine.Add(m_NumC1);
            m_CurCLine.Add(m_NumC2);
            m_CurCLine.Add(m_NumC3);
            m_CurCLine.Add(m_NumC4);
            m_CurCLine.Add(m_NumC5);

            var m_NumD1 = new List<int>(D_Floor1);
            var m_NumD2 = new List<int>(D_Floor2);
            var m_NumD3 = new List<int>(D_Floor3);
            var m_NumD4 = new List<int>(D_Floor4);
            var m_NumD5 = new List<int>(D_Floor5);
            var m_CurDLine = new List<List<int>>();
            m_CurDLine.Add(m_NumD1);
            m_CurDLine.Add(m_NumD2);
            m_CurDLine.Add(m_NumD3);
            m_CurDLine.Add(m_NumD4);
            m_CurDLine.Add(m_NumD5);

            var m_NumE1 = new List<int>(E_Floor1);
            var m_NumE2 = new List<int>(E_Floor2);
            var m_NumE3 = new List<int>(E_Floor3);
            var m_NumE4 = new List<int>(E_Floor4);
            var m_NumE5 = new List<int>(E_Floor5);
            var m_CurELine = new List<List<int>>();
            m_CurELine.Add(m_NumE1);
            m_CurELine.Add(m_NumE2);
            m_CurELine.Add(m_NumE3);
            m_CurELine.Add(m_NumE4);
            m_CurELine.Add(m_NumE5);


            // Every line starts with only index 0 open. The bounds are passed by value, so each
            // call restarts at 0 and relies on floors already emptied in the copies.
            var LineAMinFlool = 0;
            var LineBMinFlool = 0;
            var LineCMinFlool = 0;
            var LineDMinFlool = 0;
            var LineEMinFlool = 0;
            // The order is walked from the front, so earlier entries must come from lower floors.
            // With A_Floor1 = {1, 2} and A_Floor2 = {5}, and no other line listing these numbers,
            // [1, 5] returns 5, because 2 still fills index 0 when 5 is tried. [1, 2, 5] empties
            // index 0 first, opens index 1 and returns -1.
            for (var i = 0; i < m_listOrder.Count; i++)
            {
                var curNum = m_curList[i];
                
                __FromNumCheckLine2(ref curNum, m_CurALine, LineAMinFlool, "A");
                if (curNum != -1)
                {
                    __FromNumCheckLine2(ref curNum, m_CurBLine, LineBMinFlool, "B");
                }
                if (curNum != -1)
                {
                    __FromNumCheckLine2(ref curNum, m_CurCLine, LineCMinFlool, "C");
                }
                if (curNum != -1)
                {
                    __FromNumCheckLine2(ref curNum, m_CurDLine, LineDMinFlool, "D");
                }
                if (curNum != -1)
                {
                    __FromNumCheckLine2(ref curNum, m_CurELine, LineEMinFlool, "E");
                }
                // The first entry that no line accepts ends the walk and is returned; the
                // remaining entries are not checked.
                if (curNum != -1)
                {
                    return curNum;
                }

            }
            return -1;
        }

        /// <summary>
        /// This is the mirror of __FromNumCheckLine. Floors are scanned upward from index 0, and
        /// only floors at or below minFloor are considered. An empty or just-emptied floor
        /// raises that bound to the next floor within this call.
        /// </summary>
        private void __FromNumCheckLine2(ref int curNum, List<List<int>> line, int minFloor, string str)
        {
            for (var i = 0; i < line.Count; i++)
            {
                if (minFloor >= i)
                {
                    if (line[i] != null && line[i].Count > 0)
                    {
                        for (var j = 0; j < line[i].Count; j++)
                        {
                            if (curNum == line[i][j])
                            {
                                // Unlike __FromNumCheckLine, this does not add to m_matchCount, so
                                // __CheckMistake1 judges success only from curNum turning -1.
                                line[i].Remove(curNum);
                                curNum = -1;
                                if (line[i].Count > 0)
                                {
                                    break;//查找下条
                                }
                                minFloor = i + 1;
                                break;
                            }
                        }
                    }
                    else
                    {
                        minFloor = i + 1;
                    }
                }

            }
        }

        /// <summary>
        /// Returns the first number the order does not yet contain, searching line A's joined
        /// floors from Floor1 onward and then B through E; it returns -1 once every listed number
        /// is in the order. With A joined as [1, 2, 5] and the order [1, 5], the result is 2. Order
        /// must be non-null whenever any joined line has entries.
        /// </summary>
        private int __CheckNextUnfold(List<int> Order)
        {
            for (var i = 0; i < m_ATotleLine.Count; i++)
            {
                if (Order.Contains(m_ATotleLine[i]))
                {
                    {
                        continue;
                    }
                }
                else
                {
                    return m_ATotleLine[i];
                }
            }
            for (var i = 0; i < m_BTotleLine.Count; i++)
            {
                if (Order.Contains(m_BTotleLine[i]))
                {
                    {
                        continue;
                    }
                }
                else
                {
                    return m_BTotleLine[i];
                }
            }
            for (var i = 0; i < m_CTotleLine.Count; i++)
            {
                if (Order.Contains(m_CTotleLine[i]))
                {
                    {
                        continue;
                    }
                }
                else
                {
                    return m_CTotleLine[i];
                }
            }
            for (var i = 0; i < m_DTotleLine.Count; i++)
            {
                if (Order.Contains(m_DTotleLine[i]))
                {
                    {
                        continue;
                    }
                }
                else
                {
                    return m_DTotleLine[i];
                }
            }
            for (var i = 0; i < m_ETotleLine.Count; i++)
            {
                if (Order.Contains(m_ETotleLine[i]))
                {
                    {
                        continue;
                    }
                }
                else
                {
                    return m_ETotleLine[i];
                }
            }
            return -1;
        }
    }
}
