/*
 * Animates one mesh between a curled and a flat shape by rotating its vertices, and swaps its box
 * collider to match. Init copies the vertices and precomputes a list of rotation steps that curl
 * the mesh from its right end. It applies all of them so the mesh starts rolled up, then registers
 * a per-frame update. StartUnfold and StartRollUp only set the state and a step counter, and the
 * update then undoes or reapplies one step per frame. A reversal mid-animation continues from the
 * step reached, because both counters index the same step list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace proLoveRollColor {
    public class RollMeshHandle {
        private MeshFilter meshFilter;
        private Transform m_myTran;
        /// <summary>
        /// Working copy of the vertices; every step rotates entries here and then writes the whole
        /// array back to the mesh.
        /// </summary>
        private Vector3[] myVectors;
        /// <summary>
        /// Vertex indices curled so far. It grows at each step and is never cleared, so later steps
        /// also rotate all earlier vertices.
        /// </summary>
        private List<int> curList;
        private List<int> remainingList;
        private List<RollDataStruct> rolldata;
        private int m_AnimPragressUnfold; // 展开动画进度
        private int m_AnimPragressRollUp; // 收回动画进度
        private bool m_isCanUnfold;
        private BoxCollider m_box;
        private BoxData m_dataOrigin;
        private BoxData m_dataRollUp;
        /// <summary>
        /// Set to RollUp or Unfold when an animation starts, not when it ends.
        /// </summary>
        private RollState m_state;

        public void Init(GameObject obj) {
            __Init(obj);
        }

        public void RemoveAtAll() {
            __RemoveAtAll();
        }

        /// <summary>
        /// 尝试开始展开
        /// </summary>
        /// <returns></returns>
        public bool StartUnfold() {
            return __StartUnfold();
        }

        /// <summary>
        /// 尝试开始收起
        /// </summary>
        /// <returns></returns>
        public bool StartRollUp() {
            return __StartRollUp();
        }

        public bool IsRollUp() {
            return __IsRollUp();
        }


        private void __Init(GameObject obj) {
            if (obj == null) {
                return;
            }
            m_myTran = obj.transform;
            meshFilter = obj.GetComponent<MeshFilter>();
            m_box = obj.GetComponent<BoxCollider>();
            m_AnimPragressUnfold = -1;
            m_AnimPragressRollUp = 0;
            myVectors = meshFilter.mesh.vertices;
            rolldata = new List<RollDataStruct>();
            __InitGetData();
            __AddEvent();
            // The collider starts in its rolled-up shape, matching the curled mesh that
            // __InitGetData leaves.
            __InitBoxDataHandle();
        }

        private void __AddEvent() {
            MainManager.Instance.RegisterUpdate(__OnUpdate);
        }

        private void __InitBoxDataHandle() {
            m_dataOrigin = new BoxData();
            // The flat box is the Init-time box widened by 3 on x and shifted 1.5 toward -x, so
            // its right edge stays put and it reaches 3 further left.
            m_dataOrigin.center = m_box.center - new Vector3(1.5f, 0, 0);
            m_dataOrigin.size = m_box.size + new Vector3(3, 0, 0);
            m_dataRollUp = new BoxData();
            // The rolled-up box is a fixed 2.5 by 2.5 and keeps only the original depth.
            m_dataRollUp.center = new Vector3(-1, 1, 0);
            m_dataRollUp.size = new Vector3(2.5f, 2.5f, m_box.size.z);
            __SetBoxData(m_dataRollUp);
        }
        
        private void __SetBoxData(BoxData data) {
            if (m_box != null) {
                m_box.center = data.center;
                m_box.size = data.size;
            }
        }
        
        private bool __IsRollUp() {
            return m_state == RollState.RollUp;
        }

        private void __OnUpdate() {
            __AnimUnfold();
            __AnimRollUp();
        }

        private void __RemoveAtAll() {
            MainManager.Instance.UnregisterUpdate(__OnUpdate);
        }

        private void __InitGetData() {
            curList = new List<int>();
            remainingList = new List<int>();
            float value = 0;
            // The first pass finds the largest x, where curling begins; value stays 0 if no vertex
            // has a positive x.
            for (int i = 0; i < meshFilter.mesh.vertices.Length; i++) {
                remainingList.Add(i);
                if (meshFilter.mesh.vertices[i].x > value) {
                    value = meshFilter.mesh.vertices[i].x;
                }
            }

            float offsetAngle = 30;
            // Each step moves the cut 0.37 toward -x and bends 0.5 degrees less, stopping once the
            // cut passes -1 or after 200 steps. Example: a largest x of 5 gives cuts 4.63, 4.26, …
            // at angles 29.5, 29, … The 17th cut, -1.29, ends the loop, leaving 16 steps with the
            // last at 22 degrees.
            for (int i = 0; i < 200; i++) {
                value -= 0.37f;

                offsetAngle -= 0.5f;
                if (value < -1f) {
                    break;
                }

                // Moves still-flat vertices right of the cut into curList. The vertices tested
                // were never rotated, so their x is the original one.
                __FindVertex(value, remainingList);

                // Rotates about the line x = cut - 0.1, so the bend sits just left of the newly
                // added vertices.
                __RotaAngle(offsetAngle, curList, value - 0.1f);
                RollDataStruct da = new RollDataStruct();

                // Copied, because curList keeps growing.
                da.Points = new List<int>(curList);
                da.Range = value - 0.1f;
                da.Angle = offsetAngle;
                rolldata.Add(da);
            }

            // All steps are applied at this point, so the roll-up counter sits at its end and the
            // unfold counter is idle.
            m_AnimPragressRollUp = rolldata.Count;
            m_AnimPragressUnfold = -1;
            m_isCanUnfold = true;
            meshFilter.mesh.vertices = myVectors;
            meshFilter.mesh.RecalculateNormals();
            m_state = RollState.RollUp;
        }


        /// <summary>
        /// Undoes one step per frame with the negative angle, from the highest applied step down to
        /// 0; undoing in reverse order restores the flat shape.
        /// </summary>
        private void __AnimUnfold() {
            if (m_AnimPragressUnfold >= 0) {
                // Clamps a start index past the end of the list to the last step.
                if (m_AnimPragressUnfold >= rolldata.Count) {
                    m_AnimPragressUnfold = rolldata.Count - 1;
                }

                RollDataStruct da = rolldata[m_AnimPragressUnfold];
                __RotaAngle(-da.Angle, da.Points, da.Range);
                meshFilter.mesh.vertices = myVectors;
                meshFilter.mesh.RecalculateNormals();
                m_AnimPragressUnfold--;
                if (m_AnimPragressUnfold < 0) {
                    m_isCanUnfold = false;
                    if (m_state == RollState.RollUp) {
                        __StartRollUp();
                    }
                }
            }
        }


        /// <summary>
        /// Reapplies one step per frame from the counter up to the last step; a counter equal to
        /// rolldata.Count means idle.
        /// </summary>
        private void __AnimRollUp() {
            if (m_AnimPragressRollUp < rolldata.Count) {
                if (m_AnimPragressRollUp < 0) {
                    m_AnimPragressRollUp = 0;
                }
                RollDataStruct da = rolldata[m_AnimPragressRollUp];
                __RotaAngle(da.Angle, da.Points, da.Range);
                meshFilter.mesh.vertices = myVectors;
                meshFilter.mesh.RecalculateNormals();
                m_AnimPragressRollUp++;
                if (m_AnimPragressRollUp >= rolldata.Count) {
                    // On finishing, the object tips to 10 degrees on z over 0.1 s and settles back
                    // to 0 over 0.5 s, and the collider shrinks to the rolled-up box.
                    Vector3 euler = m_myTran.rotation.eulerAngles;
                    euler.z = 10;
                    m_myTran.DORotate(euler, 0.1f).SetEase(Ease.Flash).OnComplete(() => {
                        euler.z = 0;
                        m_myTran.DORotate(euler, 0.5f);
                    });
                    m_isCanUnfold = true;
                    __SetBoxData(m_dataRollUp);
                    if (m_state == RollState.Unfold) {
                        __StartUnfold();
                    }
                }
            }
        }

        private void __FindVertex(float targetX, List<int> data) {
            List<int> tempList = new List<int>();
            for (int i = 0; i < data.Count; i++) {
                // The comparison is strict, so a vertex exactly on the cut waits for a later step.
                if (myVectors[data[i]].x > targetX) {
                    curList.Add(data[i]);
                }
                else {
                    tempList.Add(data[i]);
                }
            }

            remainingList = tempList;
        }

        private void __RotaAngle(float angle, List<int> list, float offset) {
            for (int i = 0; i < list.Count; i++) {
                myVectors[list[i]] = __RotationFunc(angle, myVectors[list[i]], offset);
            }
        }

        /// <summary>
        /// 尝试开始展开
        /// </summary>
        /// <returns></returns>
        private bool __StartUnfold() {
            // An unroll already running or finished is not started again.
            if (m_state == RollState.Unfold) {
                return false;
            }
            // The wide collider is applied as soon as unfolding starts.
            __SetBoxData(m_dataOrigin);
            // Starts undoing at the last step the roll-up reached; stopped after 5 steps, it
            // undoes steps 4 down to 0. Setting the roll-up counter to its end halts that
            // animation.
            m_AnimPragressUnfold = m_AnimPragressRollUp - 1;

            m_AnimPragressRollUp = rolldata.Count;
            ToolsManager.Instance.PlayAudio(0, false);
            m_state = RollState.Unfold;
            return true;
        }

        /// <summary>
        /// 尝试开始收起
        /// </summary>
        /// <returns></returns>
        private bool __StartRollUp() {
            // A roll-up already running or finished is not started again.
            if (m_state == RollState.RollUp) {
                return false;
            }
            // Reapplies from the first step the unfold had not yet undone. A counter of 3 means
            // steps 0–3 are still bent, so rolling resumes at 4, and a finished unfold (-1)
            // resumes at 0.
            m_AnimPragressRollUp = m_AnimPragressUnfold + 1;

            m_AnimPragressUnfold = -1;
            ToolsManager.Instance.PlayAudio(0, false);
            m_state = RollState.RollUp;
            return true;
        }

        /// <summary>
        /// Rotates a point in the XY plane about (offset, 0) by angle degrees and keeps z; 90
        /// degrees turns (offset + 1, 0) into (offset, 1).
        /// </summary>
        public Vector3 __RotationFunc(float angle, Vector3 thisV, float offset) //旋转
        {
            float v = angle * Mathf.Deg2Rad;
            float x = thisV.x - offset;
            float y = thisV.y;
            float newX = Mathf.Cos(v) * x - Mathf.Sin(v) * y;
            float newY = Mathf.Cos(v) * y + Mathf.Sin(v) * x;
            return new Vector3(newX + offset, newY, thisV.z);
        }
    }

    /// <summary>
    /// One curl step: the vertex indices it rotates, its angle in degrees, and the x of its pivot
    /// line.
    /// </summary>
    public class RollDataStruct {
        public List<int> Points;
        public float Angle;
        public float Range;
    }

    /// <summary>
    /// A collider center and size that are applied together.
    /// </summary>
    public class BoxData {
        public Vector3 center;
        public Vector3 size;
    }
}
