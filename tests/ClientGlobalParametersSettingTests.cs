/*
 * Checks how the global parameter editors write a THSysConstant's _first_value and raise its
 * change notice, and then, against a running server, how a batch update of parameters behaves. The
 * editor tests need no server, because each editor wraps one constant and writes into it as its
 * properties are set. The server tests sign in as admin first. One of them toggles the PCTDY
 * parameter and puts it back, and the other shows that a batch holding an unknown code keeps none
 * of its changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobalParametersSetting.ViewModel;
using Model.HotelService;
using Model.ServiceConnect;
using Xunit;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The global parameters module (GlobalParametersSetting): browsing and saving the parameters through GlobalSettingVm, and the
    /// editors that write a parameter's value (the save queue follows the parameter's change notice).
    /// </summary>
    public class ClientGlobalParametersSettingTests
    {
        [Fact]
        public void TimeEditorWritesTheNewTimeAndAnnouncesIt()
        {
            // The value starts at 01:00, so both the hour and the minute have to change to reach
            // the expected 03:30.
            var constant = new THSysConstant { _code = "C_ZKZZ", _first_value = "01:00", _control_type = "3" };
            var changed = new List<string>();
            // Records every property name raised, so the test can show that the editor raised the
            // notice for _first_value and not just changed the field.
            constant.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            var editor = new DateTimeVm(constant);
            // The hour and the minute are set one after the other, and only the combined value
            // left after both is checked.
            editor.CurHour = "03";
            editor.CurMin = "30";

            Assert.Equal("03:30", constant._first_value);
            Assert.Contains("_first_value", changed);
        }

        [Fact]
        public void TimeEditorsStoreTheTimeTheyShow()
        {
            // DateTimeVm: the hour changed, then the loaded hour picked again.
            var constant = new THSysConstant { _code = "C_ZKZZ", _first_value = "08:00", _control_type = "3" };
            // Moving the hour away and then back to the loaded 08 must leave 08:00 stored, with no
            // trace of the 09 picked in between.
            var editor = new DateTimeVm(constant);
            editor.CurHour = "09";
            editor.CurHour = "08";
            Assert.Equal("08:00", constant._first_value);

            // ShiftBusinessRptVM: a fixed time, the first-handover mode, then the fixed time again.
            var shift = new THSysConstant { _first_value = "07:30", _control_type = "5" };
            var shiftEditor = new ShiftBusinessRptVM(shift);
            shiftEditor.SelectedTimeMode = "每日首次交班时间";
            // In the first-handover mode the shift editor stores 25:00, a value past the hours of
            // a day, in place of a clock time.
            Assert.Equal("25:00", shift._first_value);
            shiftEditor.SelectedTimeMode = "固定时间点";
            // Going back to the fixed-time mode restores the 07:30 held before the switch, so the
            // editor keeps the fixed time apart from the value it stores.
            Assert.Equal("07:30", shift._first_value);
            shiftEditor.CurMin = "45";
            shiftEditor.CurMin = "30";
            // Setting the minute to 45 and then back to 30 must store 07:30 again, not keep 07:45.
            Assert.Equal("07:30", shift._first_value);
        }

        [Fact]
        public void DropdownEditorOffersTheListedOptionsAndStoresTheChoice()
        {
            // _second_value holds the choices as comma-separated text, and _first_value holds the
            // current choice.
            var constant = new THSysConstant { _code = "C_MS", _first_value = "A", _second_value = "A,B,C", _control_type = "1" };
            var changed = new List<string>();
            constant.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            var editor = new ComBoxVm(constant);
            // The options come from splitting _second_value on commas, so A,B,C gives three
            // entries in that order, and the selection starts at the stored A.
            Assert.Equal(new[] { "A", "B", "C" }, editor.SCollection.ToArray());
            Assert.Equal("A", editor.SelectString);

            editor.SelectString = "B";
            Assert.Equal("B", constant._first_value);
            // Exactly one notice, for _first_value, is raised. The handler was attached before the
            // editor was built, so building the editor and reading its selection raise none.
            Assert.Equal(new[] { "_first_value" }, changed.ToArray());
        }

        [Fact]
        [Trait("Category", "Server")]
        public void EditedParameterIsSavedInOneBatch()
        {
            // A random six-digit session id signs in as admin before any service call is made.
            Assert.NotNull(UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), "admin", "admin"));

            // GlobalSettingVm.Refresh (category 0: all), an editor changes one value, Update sends the queued batch.
            var constants = HotelConnect.SearchHSysConstant(new THSysConstant { _isLink = 0 });
            // Single throws if PCTDY is missing or listed twice, so the test needs exactly one
            // such parameter among all of them.
            var constant = constants.Single(c => c._code == "PCTDY");
            var before = constant._first_value;
            // Flips between 1 and 0, so the saved value always differs from the stored one,
            // whatever that was.
            constant._first_value = before == "1" ? "0" : "1";
            Assert.True(HotelConnect.BatchUpdateHSysConstant(new[] { constant }));
            // Reads the parameter back through a new search, which shows that the server stored
            // the new value and not just the local object.
            Assert.Equal(constant._first_value, HotelConnect.SearchHSysConstant(new THSysConstant { _code = "PCTDY", _isLink = 0 }).Single()._first_value);

            // Writes the earlier value back, so the shared server data ends as it began.
            constant._first_value = before;
            Assert.True(HotelConnect.BatchUpdateHSysConstant(new[] { constant }));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BatchWithAnUnknownParameterChangesNothing()
        {
            Assert.NotNull(UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), "admin", "admin"));
            var constant = HotelConnect.SearchHSysConstant(new THSysConstant { _code = "PCTDY", _isLink = 0 }).Single();
            var stored = constant._first_value;

            // GlobalSettingVm.Update shows 保存成功 and clears its queue only when the whole batch is saved.
            constant._first_value = stored == "1" ? "0" : "1";
            // The batch pairs a real change to PCTDY with a code made unique by a GUID, and the
            // whole call returns false.
            Assert.False(HotelConnect.BatchUpdateHSysConstant(new[] { constant, new THSysConstant { _code = "NO_SUCH_" + Guid.NewGuid().ToString("N"), _first_value = "x" } }));
            // The PCTDY change in the failed batch is not kept either, so a batch is saved whole
            // or not at all.
            Assert.Equal(stored, HotelConnect.SearchHSysConstant(new THSysConstant { _code = "PCTDY", _isLink = 0 }).Single()._first_value);
        }
    }
}
