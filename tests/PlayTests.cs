/*
 * Plays levels by tapping the numbered strips of a map's RollGroup, then checks the resulting log
 * lines, mesh vertices, saved prefs and camera. Each tap appends its strip to an order that is
 * logged after every change. Once every strip is down, the order is checked against the map's
 * rule. A right order leads through a win ad and the win panel to the next map. The last tests
 * drive a RollMeshHandle and a CameraHandle directly to pin down their timing and how they answer
 * repeated requests.
 */
using System.Linq;
using proLoveRollColor;
using Stubs;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Map0: A1 holds strips 0 and 1, A2 strip 2, B1 strip 3. Map6 wins on its special order
    /// 1,2,3,0,4.
    /// </summary>
    public class PlayTests : GameTest
    {
        /// <summary>
        /// Turns strip indexes into one tap command each and runs them as one batch, so the output
        /// of all the taps comes back together.
        /// </summary>
        private string Tap(params int[] strips)
        {
            return Run(strips.Select(i => "tap RollGroup/" + i).ToArray());
        }

        /// <summary>
        /// Compares vertex arrays pair by pair within 0.001 units, since an animated mesh ends near
        /// its target rather than exactly on it.
        /// </summary>
        private static void AssertClose(Vector3[] actual, Vector3[] expected)
        {
            Assert.All(actual.Zip(expected), p => Assert.True(Vector3.Distance(p.First, p.Second) < 1e-3f));
        }

        [Fact]
        public void TapsUnrollAndARightOrderWinsTheNextLevel()
        {
            Boot();
            // The instance mesh is read before any tap, so its rolled vertices can be compared
            // once the unroll has run.
            var mesh = Game.Find("RollGroup/0").GetComponent<MeshFilter>().mesh;
            var rolled = mesh.vertices;
            var output = Tap(0);
            Assert.Contains("点了啥:0 (UnityEngine.GameObject)", output);
            Assert.Contains("str:0,", output);
            Run("wait 1");
            Assert.NotEqual(rolled, mesh.vertices);
            // Laying strips 0 to 3 in index order puts both A1 strips before A2 and then B1, which
            // the level accepts.
            output = Tap(1, 2, 3);
            Assert.Contains("str:0,1,2,3,", output);
            Assert.Contains("开始检查胜利", output);
            Assert.Contains("全对", output);
            Assert.Contains("audio: encourage", output);
            // Once the level is won, a further tap adds nothing to the logged order.
            Assert.DoesNotContain("str:", Tap(2));
            // The win ad comes within 3 s and the win panel closes 2.1 s later; that loads Map1
            // and stores level 1 both in PlayerPrefs and in prefs.json.
            Assert.Contains("ad: win", Run("wait 3"));
            Assert.NotNull(Game.Find("PanelWin/BtnClose"));
            output = Run("wait 2.1");
            Assert.Null(Game.Find("PanelWin/BtnClose"));
            Assert.Contains("关卡等级 :1", output);
            Assert.NotNull(Game.Find("Map1(Clone)"));
            Assert.Equal(1, PlayerPrefs.GetInt("CurLevel"));
            Assert.Contains("\"CurLevel\":1", Saved("prefs.json"));
        }

        [Fact]
        public void TappingAnUnrolledStripRollsBackWhatLiesOnItButItsOwnFloor()
        {
            Boot();
            // With 0, 1 and 2 down, tapping 0 first drops strip 2, which lies on the A1 floor, and
            // logs 0,1. 0.35 s later strip 0 itself is rolled back while its floor mate 1 stays,
            // leaving 1, and the next tap appends after it.
            Tap(0, 1, 2);
            Assert.Contains("str:0,1,\n", Tap(0));
            var output = Run("wait 0.35");
            Assert.Contains("同级", output);
            Assert.Contains("str:1,\n", output);
            Assert.Contains("str:1,3,", Tap(3));
        }

        [Fact]
        public void AWrongFullOrderDoesNotWin()
        {
            Boot();
            // All four strips are down, so the check runs, but A2 before A1 is refused and no win
            // follows even after 6 s.
            var output = Tap(2, 0, 1, 3);
            Assert.Contains("开始检查胜利", output);
            Assert.DoesNotContain("全对", output + Run("wait 6"));
            Assert.NotNull(Game.Find("Map0(Clone)"));
        }

        [Fact]
        public void ASpecialOrderWins()
        {
            // A saved level of 6 loads Map6, where the order 1,2,3,0,4 counts as a special win.
            Boot("{\"CurLevel\":6}");
            Assert.Contains("特殊胜利", Tap(1, 2, 3, 0, 4));
        }

        [Fact]
        public void UnrollAndRollUpGiveBackTheVertices()
        {
            // The instance mesh starts rolled while sharedMesh keeps the flat shape. After an
            // unroll the instance matches sharedMesh, and after a second tap it returns to the
            // rolled vertices read at the start.
            Boot();
            var filter = Game.Find("RollGroup/3").GetComponent<MeshFilter>();
            var rolled = filter.mesh.vertices;
            Tap(3);
            Run("wait 1");
            var flat = filter.sharedMesh.vertices;
            AssertClose(filter.mesh.vertices, flat);
            Tap(3);
            Run("wait 1");
            AssertClose(filter.mesh.vertices, rolled);
        }

        [Fact]
        public void AStripAskedTwiceRollsOrUnrollsOnce()
        {
            Boot();
            // A bare object with a MeshFilter and a BoxCollider, given strip 3's shared mesh, lets
            // the handle be tested apart from the level's tap handling.
            var obj = new GameObject("strip", typeof(MeshFilter), typeof(BoxCollider));
            var filter = obj.GetComponent<MeshFilter>();
            filter.sharedMesh = Game.Find("RollGroup/3").GetComponent<MeshFilter>().sharedMesh;
            var handle = new RollMeshHandle();
            handle.Init(obj);
            var rolled = filter.mesh.vertices;
            // A roll-up asked of a strip that is already rolled is refused and leaves the vertices
            // unchanged.
            Assert.False(handle.StartRollUp());
            Run("wait 1");
            AssertClose(filter.mesh.vertices, rolled);
            Assert.True(handle.StartUnfold());
            Run("wait 0.1");
            // A second unfold asked while the first is still running is refused, and the first
            // still ends on the flat sharedMesh vertices.
            Assert.False(handle.StartUnfold());
            Run("wait 1");
            AssertClose(filter.mesh.vertices, filter.sharedMesh.vertices);
        }

        [Fact]
        public void TheFifteenthLevelPaysThreeCoins()
        {
            // Level 14, shown as 15, loads Map14. Its strips are tapped floor by floor as
            // RollWinMono lists them: A floors 1 to 3, then B floors 1 and 2.
            Boot("{\"CurLevel\":14}");
            var strips = Game.Find("Map14(Clone)/RollGroup").GetComponent<RollWinMono>();
            var marker = Game.Find("TipsPragress/TipsPragress").transform;
            var start = marker.position;
            Tap(strips.A_Floor1.Concat(strips.A_Floor2).Concat(strips.A_Floor3).Concat(strips.B_Floor1).Concat(strips.B_Floor2).ToArray());
            // The progress marker has left its start at 0.5 s and is back at 1.1 s, by which time
            // the gold label reads 3.
            Run("wait 0.5");
            Assert.NotEqual(start, marker.position);
            Run("wait 0.6");
            Assert.Equal(start, marker.position);
            Assert.Equal("3", Shown("BtnTips/Text"));
        }

        [Fact]
        public void CameraMovesAsAsked()
        {
            Boot();
            var cam = Camera.main;
            var handle = new CameraHandle();
            // Of two mandatory positions set in a row, the later one is expected to hold. A
            // 0.2-unit move lands at once, while the 5-unit move is animated: it is between its
            // ends at 0.1 s and arrived by 0.25 s.
            handle.SetMandatoryCamera(new Vector3(0, 30, 0));
            handle.SetMandatoryCamera(new Vector3(0, 20, 0));
            handle.SetCameraPos(new Vector3(0, 20.2f, 0));
            Assert.Equal(20.2f, cam.transform.position.y, 3);
            handle.SetCameraPos(new Vector3(0, 25, 0));
            Run("wait 0.1");
            Assert.InRange(cam.transform.position.y, 20.3f, 24.9f);
            Run("wait 0.15");
            Assert.Equal(25, cam.transform.position.y, 3);
            bool done = false;
            // A second AnimSetToPos issued before the first ends takes over, so the camera ends at
            // x 2 and the completion flag is set within 0.6 s.
            handle.AnimSetToPos(new Vector3(1, 25, 0), 0.5f, () => done = true);
            handle.SetMandatoryCameraRota(new Vector3(90, 0, 0));
            handle.AnimSetToPos(new Vector3(2, 25, 0), 0.5f, () => done = true);
            Run("wait 0.6");
            Assert.True(done);
            Assert.Equal(2, cam.transform.position.x, 3);
            // The field of view is animated over 0.5 s and has reached 40 after 0.6 s.
            handle.SetFieldOfView(40, 0.5f);
            Run("wait 0.6");
            Assert.Equal(40, cam.fieldOfView);
            handle.SetCameraBgColor(new Color(1, 0, 0));
            Assert.Equal(1, cam.backgroundColor.r);
        }
    }
}
