using System.Collections.Generic;
using J.Core.Ioc;
using J.Unity;
using K.Core.Definition;
using K.Model.Responses;
using NLog;
using Xunit;

namespace KPos.Tests.Core
{
    /// <summary>Job: hot keys bound through QuickKeyManager run their action on the screen they belong to.</summary>
    public class QuickKeyManagerTests
    {
        // Screens are matched by class name.
        class CashierView { }
        /// <summary>
        /// Empty on purpose: screens are matched by class name only.
        /// </summary>
        class MoreDialog { }

        /// <summary>
        /// Each test builds its own container, and so gets its own singleton manager with no
        /// bindings left over.
        /// </summary>
        static QuickKeyManager Resolve()
        {
            var container = new UnityContainerExtension();
            container.RegisterInstance<IContainerExtension>(container);
            container.RegisterInstance<ILogger>(LogManager.GetLogger("test"));
            container.RegisterSingleton<QuickKeyManager>();
            return container.Resolve<QuickKeyManager>();
        }

        [Fact]
        public void A_key_set_by_the_server_runs_the_bound_action_and_a_code_runs_its_function()
        {
            var keys = Resolve();
            var ran = new List<string>();
            // The server moves "ItemQty" (CashierView_UpdateNumber, default Q) to F9.
            keys.UpdateQuickKey(new HotKeyFuncsModel
            {
                Functions = new List<HotKeyClsInfo> { new HotKeyClsInfo { Children = new List<HotKeyInfo> { new HotKeyInfo { No = "ItemQty", Hotkey = "F9", Code = "qty" } } } }
            });
            keys.AddKeyOperate(QuickKeyDefined.CashierView_UpdateNumber, () => ran.Add("qty"));
            keys.AddKeyOperate(QuickKeyDefined.MoreDialog_OpenBox, () => { ran.Add("box"); return true; });

            // Once the server has moved the key, Q no longer runs the action and F9 does.
            Assert.False(keys.Exec(typeof(CashierView), keys.GetQuickKeyCode("Q")));
            Assert.True(keys.Exec(typeof(CashierView), keys.GetQuickKeyCode("F9")));
            // F9 is bound on CashierView only, so nothing runs on MoreDialog.
            Assert.False(keys.Exec(typeof(MoreDialog), keys.GetQuickKeyCode("F9")));
            // With key code 0, the code "03" alone selects and runs the MoreDialog function.
            Assert.True(keys.Exec(typeof(MoreDialog), 0, "03"));
            Assert.Equal(new[] { "qty", "box" }, ran);
            // Returns the Code the server sent, not the key.
            Assert.Equal("qty", keys.FindQuickKeyVaule(QuickKeyDefined.CashierView_UpdateNumber));
        }

        [Fact]
        public void Of_two_bindings_on_one_key_the_IsLast_one_runs_only_when_the_other_declines()
        {
            var keys = Resolve();
            int f9 = keys.GetQuickKeyCode("F9");
            var ran = new List<string>();
            bool declines = true;
            keys.UpdateKeyValue(QuickKeyDefined.CashierView_UpdateNumber, new QuickKey("F9", f9));
            // Both bindings sit on F9. The last argument true marks VipFastPay as IsLast.
            keys.UpdateKeyValue(QuickKeyDefined.CashierView_VipFastPay, new QuickKey("F9", f9, "", true));
            keys.AddKeyOperate(QuickKeyDefined.CashierView_UpdateNumber, () => { ran.Add("qty"); return !declines; });
            keys.AddKeyOperate(QuickKeyDefined.CashierView_VipFastPay, () => { ran.Add("vip"); return true; });

            // First pass: qty declines, so vip runs. Second pass: qty accepts and vip is skipped,
            // giving qty, vip, qty.
            Assert.True(keys.Exec(typeof(CashierView), f9));
            declines = false;
            Assert.True(keys.Exec(typeof(CashierView), f9));
            Assert.Equal(new[] { "qty", "vip", "qty" }, ran);
        }
    }
}
