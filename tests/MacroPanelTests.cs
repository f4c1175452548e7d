/*
 * checks a macro panel from the outside by driving it with text actions and then reading both the
 * rows it shows and the profile JSON it saves. Each test gets a fresh temp working directory and
 * builds the scene lazily on its first func_play, then reuses that scene for any later func_play
 * or func_steps calls, so state carries across them. Tests that seed a profile write it before
 * that first call. Row 0 is the "Macro : name" header and row 1 is the recording status, which is
 * why many asserts skip two rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVVOTIA.Controllers;
using EVVOTIA.DataStructure;
using EVVOTIA.Example;
using EVVOTIA.Managers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EVVOTIA.Tests
{
    // drives the panel that the start builds, with the start's actions, and reads the rows and the saved profile
    public class MacroPanelTests : IDisposable
    {
        /// <summary>
        /// null until the first func_play; later calls in the same test keep acting on this panel,
        /// and Dispose reaches the scene through it
        /// </summary>
        private MacroController _controller;

        public MacroPanelTests()
        {
            // xunit makes a new instance for every test, so each one starts with an empty
            // directory and no profile left by another; the current directory is process-wide,
            // which is why the assembly turns off parallel runs
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        }

        public void Dispose()
        {
            // destroying the parent object takes the controller and its siblings with it
            UnityEngine.Object.DestroyImmediate(_controller.transform.parent.gameObject);
        }

        private static void func_writeProfile(string json)
        {
            // quotes are swapped so JSON can sit in C# strings; the source text \\' becomes \' and
            // then \", so action_data holds the JSON string {"macro_id":2}
            File.WriteAllText(Manager.func_getProfilePath(), json.Replace('\'', '"'));
        }

        // the panel's lines after the actions; recorded delays are shown without their measured value
        private List<string> func_play(params string[] lines)
        {
            _controller ??= Program.func_buildScene();
            foreach (string line in lines)
            {
                Program.func_act(_controller, line);
                // called after every action, including the last, before the rows are read
                Player.func_run(0.2f);
            }
            // a row like "step: Delay 50" becomes "step: Delay"; a row with nothing after Delay,
            // and every other row, is left as it is
            return Program.func_describe(_controller).Select(shown => Regex.Replace(shown, "^step: Delay .*", "step: Delay")).ToList();
        }

        private List<string> func_steps(params string[] lines)
        {
            // calling with no lines reads the current steps without acting; "step: Scroll 5"
            // becomes "Scroll 5"
            return func_play(lines).Where(shown => shown.StartsWith("step: ")).Select(shown => shown.Substring(6)).ToList();
        }

        private static ST_MACRO_DATA func_saved(int index)
        {
            // reads the file back, so asserts check what was saved and not only what is shown; an
            // index past the saved macros throws
            return JsonUtility.FromJson<ProfileData>(File.ReadAllText(Manager.func_getProfilePath()))._macro_data[index];
        }

        [Fact]
        public void Open_ListsTheSavedMacrosAndOpensTheOneBoundToTheSelectedKey()
        {
            // key 0 is bound through its action_data to macro_id 2, which is B
            func_writeProfile("{'_macro_data':[{'macro_id':1,'macro_name':'A'},{'macro_id':2,'macro_name':'B','data':[{'type':2,'scroll_angle':5}]}],"
                + "'_key_data':[{'key':0,'action_data':'{\\'macro_id\\':2}'}]}");

            // the status row is empty while not recording
            Assert.Equal(new[] { "Macro : B", "", "macro: A", "macro: B", "step: Scroll 5" }, func_play());
        }

        [Fact]
        public void Close_UnhooksEveryEvent_AndOpenClearsTheStepsWhereTheKeyReadsNone()
        {
            func_play("new", "view 0", "mode 0", "key B", "add", "close");

            Assert.True(MacroEntry.OnView == null && MacroEntry.OnDuplicate == null && MacroEntry.OnDelete == null && MacroEntry.OnChangeMacroName == null);
            Assert.True(MacroSingleEntry.OnDelete == null && MacroSingleEntry.OnDuplicate == null && MacroSingleEntry.OnChanged == null);
            Assert.True(InputController.OnKeyDown == null && InputController.OnKeyUp == null && InputController.OnMouseScroll == null);
            // the reopened panel starts with no step rows
            Assert.Empty(func_steps("open"));
        }

        [Fact]
        public void New_AddsMacroNamedOnePastTheLargestId()
        {
            // ids start at 1, and each new macro is named from its id
            Assert.Equal(new[] { "macro: Macro 1", "macro: Macro 2" }, func_play("new", "new").Skip(2));
            Assert.Equal("Macro 2", func_saved(1).macro_name);
        }

        [Fact]
        public void Rename_SavesTheNewName()
        {
            func_play("new", "rename 0 Jump");

            Assert.Equal("Jump", func_saved(0).macro_name);
        }

        [Fact]
        public void Copy_AddsNamedCopyWithItsSteps()
        {
            Assert.Equal(new[] { "macro: Macro 1", "macro: Macro 1(Copy)" }, func_play("new", "view 0", "mode 2", "delay 5", "add", "copy 0").Skip(2).Take(2));
            Assert.Equal(2, func_saved(1).macro_id);
            Assert.Equal(5, func_saved(1).data.Single().duration);
        }

        [Fact]
        public void Delete_RemovesRowAndData()
        {
            // the remaining macro keeps id 2; ids are not renumbered on delete
            Assert.Equal(new[] { "macro: Macro 2" }, func_play("new", "new", "delete 0").Skip(2));
            Assert.Equal(2, func_saved(0).macro_id);
        }

        [Fact]
        public void MaxMacroId_FollowsDeleteAndCopy()
        {
            // ids go 1 and 2, deleting leaves {2}, the next new gets 3, and the copy of Macro 2
            // gets 4, one past the largest
            func_play("new", "new", "delete 0", "new", "copy 0");

            Assert.Equal(new[] { "Macro 2", "Macro 3", "Macro 2(Copy)" }, Enumerable.Range(0, 3).Select(i => func_saved(i).macro_name));
            Assert.Equal(4, func_saved(2).macro_id);
        }

        [Fact]
        public void View_ShowsTheMacroAndItsSteps()
        {
            // the delay goes to macro 2, so viewing macro 0 shows no steps
            Assert.Empty(func_steps("new", "new", "view 1", "mode 2", "delay 9", "add", "view 0"));
            Assert.Equal("Macro : Macro 2", func_play("view 1")[0]);
            Assert.Equal(new[] { "Delay" }, func_steps());
            Assert.True(_controller._tab_record.isOn);
        }

        [Fact]
        public void Record_TurnsKeysAndWheelIntoSavedSteps()
        {
            List<string> shown = func_play("new", "view 0", "record on", "down A", "wait 20", "up A", "scroll 1");

            // five steps so far (down, delay, up, delay, scroll) out of a limit of 500
            Assert.Equal("Macro Recording In Progress...\n(5/500)", shown[1]);
            Assert.Equal(new[] { "Key Down A", "Delay", "Key Up A", "Delay", "Scroll 36" }, func_steps("record off"));
            // saved types: 0 key down, 1 key up, 2 scroll, 3 delay
            Assert.Equal(new[] { 0, 3, 1, 3, 2 }, func_saved(0).data.Select(step => step.type));
        }

        [Theory]
        [InlineData("mouse on;down A;up A;down Mouse0;wait 5;up Mouse0", "Key Down A;Delay;Key Up A")]
        [InlineData("mouse on;up Mouse0", "Key Up Mouse0")]
        [InlineData("mouse on;down A;down Mouse0", "Key Down A")]
        [InlineData("mouse on;down Mouse0;up Mouse0;mouse off", "Key Down Mouse0;Delay;Key Up Mouse0")]
        [InlineData("mouse on;down Mouse0;up Mouse0;down A", "Key Down Mouse0;Delay;Key Up Mouse0;Delay;Key Down A")]
        [InlineData("down Mouse0;up Mouse0;down A", "Key Down A")]
        public void Record_MouseButtonsAndTheTrailingClickTrimmedAtStop(string actions, string steps)
        {
            // with mouse on, Mouse0 is recorded, but a Mouse0 click still at the end when
            // recording stops is trimmed (cases 1 and 3). It is kept if mouse off or another key
            // follows it, and a lone Mouse0 up is kept. With mouse off, Mouse0 is not recorded at
            // all.
            string[] lines = new[] { "new", "view 0", "record on" }.Concat(actions.Split(';')).Append("record off").ToArray();

            Assert.Equal(steps.Split(';'), func_steps(lines));
        }

        [Fact]
        public void Record_StopsAtTheLimit()
        {
            // 500 one-unit delays fill the macro to the limit before recording starts
            func_writeProfile("{'_macro_data':[{'macro_id':1,'macro_name':'A','data':[" + string.Join(",", Enumerable.Repeat("{'type':3,'duration':1}", 500)) + "]}]}");

            List<string> shown = func_play("view 0", "record on", "down A", "up A");

            Assert.Equal("Macro Recording In Progress...\n Limit Reached - Macro Recording Stopped", shown[1]);
            // the key down and up were not added past the limit
            Assert.Equal(500, func_steps("record off").Count);
        }

        [Fact]
        public void Record_MergesWheelTurnsInARowWithinARecording_WhichStartsWithNoDelay()
        {
            func_play("new", "view 0", "record on", "scroll 1", "record off");

            // the second recording adds to the first with no leading delay; two wheel turns in a
            // row merge into 72, but the key press between them starts a new scroll step
            Assert.Equal(new[] { "Scroll 36", "Scroll 72", "Delay", "Key Down A", "Delay", "Scroll 72" },
                func_steps("record on", "scroll 1", "scroll 1", "down A", "scroll 1", "scroll 1", "record off"));
        }

        [Fact]
        public void Add_AppendsEachModeAtOnceAndSaves()
        {
            // mode 0 adds down, a 50 delay and up; mode 1 adds a scroll; modes 3 and 4 add a
            // single down or up; mode 2 adds a delay
            List<string> steps = func_steps("new", "view 0", "mode 0", "key B", "add", "mode 1", "amount 3", "add", "mode 3", "key C", "add",
                "mode 4", "key C", "add", "mode 2", "delay 70", "add");

            Assert.Equal(new[] { "Key Down B", "Delay", "Key Up B", "Scroll 3", "Key Down C", "Key Up C", "Delay" }, steps);
            Assert.Equal(new[] { 0, 50, 0, 0, 0, 0, 70 }, func_saved(0).data.Select(step => step.duration));
        }

        [Fact]
        public void Add_IgnoresNoneForAKeyPress_RefusesTextThatIsNoKey_AndTrimsNoMouse0Press()
        {
            Assert.Empty(func_steps("new", "view 0", "mode 0", "key none", "add"));
            // the throw comes out of func_play; the panel stays usable for the next line
            Assert.Throws<ArgumentException>(() => func_play("key Q1", "add"));
            // an added Mouse0 press keeps its trailing up, unlike a recorded one
            Assert.Equal(new[] { "Key Down Mouse0", "Delay", "Key Up Mouse0" }, func_steps("mouse on", "key Mouse0", "add"));
        }

        [Fact]
        public void EditStep_SavesTheValue_AndTextThatIsNoKeyReadsNone()
        {
            // step 0 takes a key, step 1 (the delay) takes a duration
            func_play("new", "view 0", "mode 0", "key B", "add", "step-edit 0 C", "step-edit 1 20");

            Assert.Equal(new[] { "Key Down C", "Delay", "Key Up None" }, func_steps("step-edit 2 Q1"));
            // C is saved as 99; the delay and the None key both save 0
            Assert.Equal(new[] { 99, 0, 0 }, func_saved(0).data.Select(step => step.key_code));
            Assert.Equal(20, func_saved(0).data[1].duration);
        }

        [Fact]
        public void CopyStep_AppendsTheCopy()
        {
            // the copy goes to the end, not next to the original
            Assert.Equal(new[] { "Key Down B", "Delay", "Key Up B", "Key Down B" }, func_steps("new", "view 0", "mode 0", "key B", "add", "step-copy 0"));
            Assert.Equal(4, func_saved(0).data.Count);
        }

        [Fact]
        public void DeleteStep_RemovesItAndRenumbersTheRest()
        {
            // after the delay at index 1 is deleted, Key Up B moves into index 1 and the second
            // delete removes it
            Assert.Equal(new[] { "Key Down B" }, func_steps("new", "view 0", "mode 0", "key B", "add", "step-delete 1", "step-delete 1"));
            Assert.Equal(0, func_saved(0).data.Single().type);
        }

        [Fact]
        public void Move_ReordersDownAndBackUp()
        {
            // from [down B, delay 50, up B, delay 9], moving index 0 to index 2 gives [delay 50,
            // up B, down B, delay 9]
            func_play("new", "view 0", "mode 0", "key B", "add", "mode 2", "delay 9", "add", "move 0 2");
            Assert.Equal(new[] { 50, 0, 0, 9 }, func_saved(0).data.Select(step => step.duration));
            Assert.Equal(new[] { "Delay", "Key Up B", "Key Down B", "Delay" }, func_steps());

            Assert.Equal(new[] { "Key Down B", "Delay", "Key Up B", "Delay" }, func_steps("move 2 0"));
            Assert.Equal(new[] { 0, 3, 1, 3 }, func_saved(0).data.Select(step => step.type));
            // index 1 is the 50 delay again after moving back
            Assert.Equal(new[] { "Key Down B", "Key Up B", "Delay" }, func_steps("step-delete 1"));
        }

        [Fact]
        public void Clear_RemovesEveryStep()
        {
            Assert.Empty(func_steps("new", "view 0", "mode 0", "key B", "add", "clear"));
            Assert.Empty(func_saved(0).data);
        }
    }
}
