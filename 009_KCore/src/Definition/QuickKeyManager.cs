/*
 * Keeps a per-instance table of keyboard shortcuts for many views. Each entry holds a display
 * name, an integer WPF key value, code strings and, once a view registers one, an Action or
 * Func<bool> handler. Init fills the defaults. UpdateQuickKey and UpdateWorkspaceQuickKey
 * overwrite key data in place from a HotKeyFuncsModel through a MapQuickKey lookup, and
 * AddKeyOperate attaches handlers. On a key press, Exec narrows the table to the calling view's
 * class name and the pressed key or code, then runs a bound match, with a two-step fallback for
 * entries flagged IsLast. Exists, FindQuickKeyVaule and FineQuickKey read the same table without
 * running anything.
 */
using J.Core.Ioc;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace K.Core.Definition
{
    /// <summary>
    /// All state belongs to the instance: the entry table, the key mapper, the logger and the
    /// keypad table. Only the container constructor sets mapObj and logger. An instance built with
    /// the parameterless constructor has only the table, so members that read mapObj or logger need
    /// the container-built instance. The static Instance property is a plain get/set over
    /// _instance. Nothing in this class assigns it, so it stays null until some caller stores a
    /// manager there.
    /// </summary>
    public class QuickKeyManager
    {
        /// <summary>
        /// 快捷键字典
        /// </summary>
        private Dictionary<string, QuickKey> quickKeyDic;

        /// <summary>
        /// Returns the live table itself, not a copy. Any entry a caller adds, removes or edits
        /// through this property is exactly what Exec, Exists and the update methods see
        /// afterwards.
        /// </summary>
        public Dictionary<string, QuickKey> KeyDic
        {
            get
            {
                return quickKeyDic;
            }
        }

        /// <summary>
        /// 快捷键实例，全局使用
        /// </summary>
        private static QuickKeyManager _instance;

        /// <summary>
        /// Maps main-keyboard key values to their numeric-keypad counterparts, both as WPF Key
        /// members cast to int: OemPlus to Add, OemMinus to Subtract, OemQuestion to Divide. The
        /// field initializer gives an empty table, and only the container constructor fills it.
        /// </summary>
        private Dictionary<int, int> FilerDic = new Dictionary<int, int>();

        /// <summary>
        /// Set only by the container constructor. Exec and ExcuteFunc write a line before and after
        /// every handler they run, so a manager without a logger cannot reach those paths safely.
        /// </summary>
        private ILogger logger;

        /// <summary>
        /// 快捷键映射的值
        /// </summary>
        private MapQuickKey mapObj;

        /// <summary>
        /// 所有可用键值
        /// </summary>
        public Dictionary<int, string> AllKeyCodeDic
        {
            // Reads mapObj's AllowKeyCodeDic on every access and hands back that same table. It
            // therefore reflects whatever the mapper holds at the moment and needs mapObj to
            // exist.
            get
            {
                return mapObj.AllowKeyCodeDic;
            }
        }

        public Dictionary<string, string> WorkplaceMap
        {
            // Same pass-through for the mapper's string-to-string WorkplaceMap; nothing else in
            // this class reads it.
            get { return mapObj.WorkplaceMap; }
        }

        /// <summary>
        /// Builds only the default entry table. mapObj and logger stay null and FilerDic keeps its
        /// empty initializer value, so updates, key-code conversion and handler execution are not
        /// available on such an instance.
        /// </summary>
        public QuickKeyManager()
        {
            Init();
        }

        /// <summary>
        /// Builds a fully usable manager: default entries first, then the logger from the
        /// container, the key mapper and the keypad pairs.
        /// </summary>
        public QuickKeyManager(IContainerExtension containerExtension)
        {
            // Init runs first. It touches only quickKeyDic, so filling the table before logger and
            // mapObj exist is harmless. It must run just once per instance, because its Add calls
            // throw on a key already present.
            Init();
            logger = containerExtension.Resolve<ILogger>();
            // mapObj is what UpdateQuickKey, UpdateWorkspaceQuickKey, GetQuickKeyCode and the two
            // pass-through properties consult. Creating it here is what makes all of them usable.
            mapObj = new MapQuickKey();
            // Replaces the table the field initializer created, so the three Add calls below start
            // from an empty table and cannot collide with an earlier key.
            FilerDic = new Dictionary<int, int>();
            // Example: (int)Key.OemPlus becomes the key and (int)Key.Add its value. A lookup by
            // the main-row plus key's value therefore yields the keypad plus key's value.
            FilerDic.Add((int)System.Windows.Input.Key.OemPlus, (int)System.Windows.Input.Key.Add);
            FilerDic.Add((int)System.Windows.Input.Key.OemMinus, (int)System.Windows.Input.Key.Subtract);
            FilerDic.Add((int)System.Windows.Input.Key.OemQuestion, (int)System.Windows.Input.Key.Divide);
        }

        public void UpdateSetting(Dictionary<string, string> dic)
        {
        }

        /// <summary>
        /// 修改快捷键
        /// </summary>
        /// <param name="keyFuncs"></param>
        public void UpdateQuickKey(K.Model.Responses.HotKeyFuncsModel keyFuncs)
        {

            // A null model leaves every entry unchanged. Otherwise Functions and each item's
            // Children must be non-null, since both are enumerated without a check.
            if (keyFuncs != null)
            {
                // Flattens the two-level model. Every child HotKeyInfo of every function group
                // lands in one list, so group membership plays no part in the updates that follow.
                List<K.Model.Responses.HotKeyInfo> lstKeyInfo = new List<K.Model.Responses.HotKeyInfo>();
                foreach (var item in keyFuncs.Functions)
                {
                    lstKeyInfo.AddRange(item.Children);
                }
                // Infos are applied in list order. If two infos resolve to the same entry key, the
                // later one's values are the ones left, because each pass simply overwrites.
                foreach (var item in lstKeyInfo)
                {
                    // The mapper turns the info's No into a list of entry keys. One function
                    // number can therefore update several entries, and a number the mapper does
                    // not know updates nothing.
                    var list = mapObj.GetQuickKeyBy(item.No);
                    foreach (var key in list)
                    {
                        // Keys from the mapper that are not in the table are skipped silently.
                        // This method never creates entries; it only edits ones that already
                        // exist.
                        if (quickKeyDic.ContainsKey(key))
                        {
                            // The existing QuickKey object is edited in place; the compiler only
                            // allows this member assignment through the indexer for a reference
                            // type. Any Action or Func bound earlier through AddKeyOperate
                            // therefore survives the update.
                            quickKeyDic[key].KeyName = item.Hotkey;
                            // KeyValue is recomputed from the new key text by the mapper, so Exec
                            // and FineQuickKey match the new key from now on. The raw text is kept
                            // only as KeyName.
                            quickKeyDic[key].KeyValue = mapObj.GetQuickKeyCode(item.Hotkey);
                            // item.Code becomes KeyBarcode, the value FindQuickKeyVaule returns
                            // for this entry once a handler is bound.
                            quickKeyDic[key].KeyBarcode = item.Code;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same null guard, flattening and in-place edit as UpdateQuickKey, with three differences.
        /// Entry keys come from the mapper's workplace lookup, KeyBarcode is left untouched, and
        /// KeyCode is rewritten from the key text.
        /// </summary>
        public void UpdateWorkspaceQuickKey(K.Model.Responses.HotKeyFuncsModel keyFuncs)
        {
            if (keyFuncs != null)
            {
                List<K.Model.Responses.HotKeyInfo> lstKeyInfo = new List<K.Model.Responses.HotKeyInfo>();
                foreach (var item in keyFuncs.Functions)
                {
                    lstKeyInfo.AddRange(item.Children);
                }
                foreach (var item in lstKeyInfo)
                {
                    // The workplace lookup is the only change in how entries are chosen. The keys
                    // it returns must still exist in the table to have any effect.
                    var list = mapObj.GetWorkplaceQuickKeyBy(item.No);
                    foreach (var key in list)
                    {
                        if (quickKeyDic.ContainsKey(key))
                        {
                            quickKeyDic[key].KeyName = item.Hotkey;
                            quickKeyDic[key].KeyValue = mapObj.GetQuickKeyCode(item.Hotkey);
                            int temp = -1;
                            // Only a key text that parses as an int becomes a code. Example:
                            // Hotkey "03" parses, so KeyCode becomes "03" with its leading zero
                            // kept, because the string is stored and the parsed number is not.
                            // Hotkey "F1" fails to parse, so KeyCode becomes empty.
                            if (int.TryParse(item.Hotkey, out temp))
                            {
                                quickKeyDic[key].KeyCode = item.Hotkey;
                            }
                            else
                            {
                                // With an empty KeyCode the entry can no longer be found by Exec's
                                // or Exists' code path for any non-empty code. Its integer
                                // KeyValue, set just above, still matches by key.
                                quickKeyDic[key].KeyCode = "";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加快捷键操作
        /// </summary>
        /// <param name="enumKey">页面枚举类型.快捷键名称</param>
        /// <param name="action">无返回参数的方法</param>
        public void AddKeyOperate(string enumKey, Action action)
        {
            // An unknown key is ignored without error or log. A view that registers under a key
            // missing from the table simply gets no handler.
            if (quickKeyDic.ContainsKey(enumKey))
            {
                // The handler goes onto the QuickKey object held in the table, so later in-place
                // key updates keep it. Only UpdateKeyValue, which swaps the object, can drop it.
                quickKeyDic[enumKey].SetAction(action);
            }
        }

        /// <summary>
        /// 添加快捷键操作
        /// </summary>
        /// <param name="enumKey">页面枚举类型.快捷键名称</param>
        /// <param name="func">有返回参数，用来判断未执行其他快捷键的方法</param>
        public void AddKeyOperate(string enumKey, Func<bool> func)
        {
            // Func handlers are the only kind the IsLast fallback in Exec can chain: a false
            // result lets the last-flagged candidate run next. An Action handler is skipped on
            // that path.
            if (quickKeyDic.ContainsKey(enumKey))
            {
                quickKeyDic[enumKey].SetFunction(func);
            }
        }

        /// <summary>
        /// 获取键的value值
        /// </summary>
        /// <param name="keyStr"></param>
        /// <returns></returns>
        public int GetQuickKeyCode(string keyStr)
        {
            // Thin pass-through to the mapper: the same key-text-to-integer conversion both update
            // methods use to set KeyValue.
            return mapObj.GetQuickKeyCode(keyStr);
        }

        /// <summary>
        /// 执行该方法的快捷键
        /// </summary>
        /// <param name="type">执行的页面或对话框类型</param>
        /// <param name="key">快捷键</param>
        /// <returns></returns>
        public bool Exec(Type type, int keyValue, string keyCode = null)
        {
            // A null or empty table cannot match anything, so false is returned before the type is
            // even read.
            if (quickKeyDic == null || quickKeyDic.Count <= 0) return false;
            // Only the short class name is used, without namespace, and it is matched by
            // substring. Contains keeps every entry whose key string includes this name anywhere,
            // so a class name that appears inside another page's key strings also picks up that
            // page's entries.
            string pageClassName = type.Name;
            // Starts as the default pair, whose Key and Value are both null. Every later check
            // tests Key first, so Value is never read on a miss.
            KeyValuePair<string, QuickKey> find = new KeyValuePair<string, QuickKey>();
            // A null or empty keyCode selects matching by integer key value. Any other keyCode
            // selects matching by the entry's KeyCode string, and keyValue is then ignored
            // entirely.
            if (string.IsNullOrEmpty(keyCode))
            {
                // Candidates are this view's entries whose KeyValue equals the pressed value. The
                // query is lazy, so Count, Any and each FirstOrDefault below enumerate the table
                // again.
                var findFor = quickKeyDic.Where(x => x.Key.Contains(pageClassName)).
                    Where(y => y.Value.KeyValue.Equals(keyValue));
                // The fallback chain applies only when two or more candidates share the pressed
                // key. With one or none, control drops straight to the plain lookup below.
                if (findFor != null && findFor.Count() > 1)
                {
                    // If no candidate is flagged IsLast, the tie is settled by the plain lookup
                    // instead. That lookup takes the first candidate in enumeration order, whether
                    // or not it has a handler.
                    var any = findFor.Any(y => y.Value.IsLast);
                    if (any)
                    {
                        // Tries the first non-last candidate through ExcuteFunc, which runs only a
                        // Func handler; a true result ends Exec at once. Example: candidate A is
                        // not last and its Func returns false, candidate B is last and its Func
                        // returns true. A runs and declines, then B runs and Exec returns true.
                        // Had A returned true, B would never have run.
                        find = findFor.FirstOrDefault(y => y.Value.IsLast == false);
                        bool isSuccess = this.ExcuteFunc(find);
                        if (isSuccess) return true;
                        // Reached when the first non-last candidate had no Func, returned false,
                        // or did not exist. The first last-flagged candidate then decides the
                        // result, and an Action bound to it is not run on this path.
                        find = findFor.FirstOrDefault(y => y.Value.IsLast == true);
                        // At most two handlers run per key press. Further candidates of either
                        // kind are never tried.
                        return this.ExcuteFunc(find);
                    }
                }
                // Same filter as findFor, taking the first entry in the dictionary's enumeration
                // order. On no match the default pair comes back with a null Key.
                find = quickKeyDic.Where(x => x.Key.Contains(pageClassName)).
                    Where(y => y.Value.KeyValue.Equals(keyValue)).FirstOrDefault();
            }
            else
            {
                // Code path: the first entry of this view whose KeyCode equals keyCode is taken,
                // by exact and case-sensitive string comparison. The IsLast fallback does not
                // apply here, so duplicate codes resolve to the first match only.
                find = quickKeyDic.Where(x => x.Key.Contains(pageClassName)).
                    Where(y => y.Value.KeyCode.Equals(keyCode)).FirstOrDefault();
            }

            // Action handlers take precedence: if an entry has both kinds, only the Action runs.
            // Finding an entry with no handler falls through to false, exactly like a miss.
            if (!string.IsNullOrEmpty(find.Key) && find.Value.Exc != null)
            {
                logger.Info("快捷键执行前:" + find.Key);
                // The handler runs synchronously inside Exec. An exception from it propagates to
                // the caller, and the after-execution log line is then not written.
                find.Value.Exc.Invoke();
                logger.Info("快捷键执行后:" + find.Key);
                return true;
            }
            // On this path the Func's bool result is discarded. Exec returns true once the Func
            // has run, whatever it returned; only the IsLast fallback above looks at the result.
            if (!string.IsNullOrEmpty(find.Key) && find.Value.ExcFunc != null)
            {
                logger.Info("快捷键执行前:" + find.Key);
                find.Value.ExcFunc.Invoke();
                logger.Info("快捷键执行后:" + find.Key);
                return true;
            }
            // False covers both a miss and a matched entry with no handler; the caller cannot tell
            // these apart from the result.
            return false;
        }

        /// <summary>
        /// Runs only the Func&lt;bool&gt; handler of the given pair and passes its result back. An
        /// Action-only entry, or the default pair with a null Key, yields false without running
        /// anything.
        /// </summary>
        private bool ExcuteFunc(KeyValuePair<string, QuickKey> find)
        {
            if (!string.IsNullOrEmpty(find.Key) && find.Value.ExcFunc != null)
            {
                logger.Info("快捷键执行前:" + find.Key);
                var res = find.Value.ExcFunc.Invoke();
                logger.Info("快捷键执行后:" + find.Key);
                // A false result is only logged as a conflict, meaning the next candidate should
                // run. Choosing and running that candidate is left to Exec.
                if (res == false)
                {
                    logger.Info("存在冲突快捷键，当前事件未执行，需要执行下一个事件");
                }
                return res;

            }
            return false;
        }

        /// <summary>
        /// 是否存在待执行的当前快捷键
        /// </summary>
        /// <param name="type"></param>
        /// <param name="keyValue"></param>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool Exists(Type type, int keyValue, string keyCode = null)
        {
            // Mirrors Exec's plain lookup without running anything: the same empty-table guard,
            // the same substring and value-or-code filters, and the same first-match choice.
            if (quickKeyDic == null || quickKeyDic.Count <= 0) return false;
            string pageClassName = type.Name;
            // Unlike Exec, it has no IsLast handling. With several candidates it inspects only the
            // first in enumeration order, so an unbound first candidate makes it report false even
            // when a later one is bound.
            KeyValuePair<string, QuickKey> find = string.IsNullOrEmpty(keyCode) ?
                quickKeyDic.Where(x => x.Key.Contains(pageClassName)).
                Where(y => y.Value.KeyValue.Equals(keyValue)).FirstOrDefault() :
            quickKeyDic.Where(x => x.Key.Contains(pageClassName)).
                Where(y => y.Value.KeyCode.Equals(keyCode)).FirstOrDefault();
            // Either kind of handler counts. A matched entry with no handler reports false, just
            // like a miss.
            if (!string.IsNullOrEmpty(find.Key) && (find.Value.Exc != null || find.Value.ExcFunc != null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up one entry by exact key rather than by substring, scanning the table linearly.
        /// It returns the entry's KeyBarcode only when a handler is bound; an unknown key and an
        /// unbound entry both give an empty string.
        /// </summary>
        public string FindQuickKeyVaule(string str)
        {
            KeyValuePair<string, QuickKey> find = new KeyValuePair<string, QuickKey>();
            // == on strings is an exact, case-sensitive comparison, so this finds the same entry a
            // ContainsKey lookup on the same key would.
            find = quickKeyDic.Where(x => x.Key == (str)).FirstOrDefault();
            if (!string.IsNullOrEmpty(find.Key))
            {
                if (find.Value.Exc != null || find.Value.ExcFunc != null)
                {
                    // KeyBarcode is what UpdateQuickKey last stored from item.Code. If no update
                    // touched this entry, it is whatever the QuickKey constructor set.
                    return find.Value.KeyBarcode;
                }
            }
            return "";
        }

        /// <summary>
        /// True only when the exactly named entry exists, has a handler bound, and its current
        /// KeyValue equals codevalue. Example: an entry with KeyValue (int)Key.F1 and a bound
        /// handler gives true for (int)Key.F1 and false for (int)Key.F2. Before any handler is
        /// bound it gives false for both.
        /// </summary>
        public bool FineQuickKey(string str, int codevalue)
        {
            KeyValuePair<string, QuickKey> find = new KeyValuePair<string, QuickKey>();
            find = quickKeyDic.Where(x => x.Key == (str)).FirstOrDefault();
            if (!string.IsNullOrEmpty(find.Key))
            {
                if (find.Value.Exc != null || find.Value.ExcFunc != null)
                {
                    if (find.Value.KeyValue == codevalue)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Swaps the whole QuickKey object for an existing key and returns true; an unknown key
        /// returns false and nothing is added. Handlers bound to the old object are not carried
        /// over, so the new object has only what it already carries.
        /// </summary>
        public bool UpdateKeyValue(string key, QuickKey quickKey)
        {
            if (quickKeyDic.ContainsKey(key))
            {
                quickKeyDic[key] = quickKey;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 所有快捷键定义
        /// </summary>
        private void Init()
        {
            // The null check lets Init run against an existing table, but every Add below throws
            // ArgumentException on a key already present. A second call on the same instance, or
            // two QuickKeyDefined constants with equal values, would therefore abort construction.
            if (quickKeyDic == null) quickKeyDic = new Dictionary<string, QuickKey>();
            // Each entry gets a display name, an integer WPF Key value and a string third
            // argument. Exec and Exists dispatch on the integer value or on KeyCode, never on the
            // display name.
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Function, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Special, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_System, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Documents, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipManger, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_CardChange, new QuickKey("F6", (int)System.Windows.Input.Key.F6, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_WholeCancel, new QuickKey("Del", (int)System.Windows.Input.Key.Delete, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_WholeDiscount, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            // An empty name with -1 marks a function with no default key. Until an update assigns
            // a real key through the mapper, such an entry can match only a keyValue of -1 in
            // Exec.
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_OrderDiscount, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_ReturnGoods, new QuickKey("R", (int)System.Windows.Input.Key.R, ""));
            // These entries use 0 as key value, which equals (int)Key.None in WPF, and repeat a
            // two-digit string as both name and third argument in place of a named key.
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_OpenBox, new QuickKey("03", 0, "03"));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Class, new QuickKey("05", 0, "05"));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Daily, new QuickKey("06", 0, "06"));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Inventory, new QuickKey("41", 0, "41"));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Reprint, new QuickKey("09", 0, "09"));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_PrinterStatus, new QuickKey("10", 0, "10"));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Recharge, new QuickKey("11", 0, "11"));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_CheckDiscounts, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_funcSaleMan, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_ItemCoupon, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Shelling, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_ClearZero, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Deposit, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_OrderQuery, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_OrderHistory, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_TakeOut, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipManage, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_CashBill, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipQuery, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Minimize, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Shift, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_UnionPay, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Store, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_GiftCoupon, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Practice, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_PayIn, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipCreditSettle, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipIntegralBalance, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipRegister, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipOpenCard, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipAdjustIntegral, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Cashs, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_ICCardToggle, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipModify, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipReplaceCard, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipRefundCard, new QuickKey("", -1, ""));
            // ReprintView starts here. Its PrintF1 entry and the OrderQuery entry at the end of
            // the block both use F1.
            quickKeyDic.Add(QuickKeyDefined.ReprintView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_Query, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_UpPage, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_DownPage, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF1, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF2, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF3, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF4, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF5, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF6, new QuickKey("F6", (int)System.Windows.Input.Key.F6, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF7, new QuickKey("F7", (int)System.Windows.Input.Key.F7, ""));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_ReadCard, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            // Shares F1 with ReprintView_PrintF1. With no IsLast flag on either, Exec takes
            // whichever comes first in enumeration and runs it only if bound, so binding only the
            // other one can leave F1 doing nothing on this view.
            quickKeyDic.Add(QuickKeyDefined.ReprintView_OrderQuery, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));

            //结算
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            // The leading space in " Enter" exists only in the display name. Exec compares the
            // integer Key.Enter value, so dispatch is the same as for an entry named "Enter".
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_Print, new QuickKey(" Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_UpPage, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_DownPage, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_UpdateDate, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_Return, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));

            //结算日期选择
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            // F1 to F4 below are four separate entries of the date-selection view. Each needs its
            // own AddKeyOperate call before Exec will run anything for that key.
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Today, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Yesterday, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Beforeday, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Custom, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));

            //查询会员
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_Query, new QuickKey(" Enter", (int)System.Windows.Input.Key.Enter, ""));
            // Each arrow key gets its own entry for this view, so arrow handling is registered and
            // looked up per direction, not as one entry.
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_UpPage, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_DownPage, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_LeftPage, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_RightPage, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_ShowHidePage, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_ReadCard, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_Recharge, new QuickKey("F8", (int)System.Windows.Input.Key.F8, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_Modify, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_Renewal, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_AddVIP, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_ModifyVIP, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));

            #region 支付会员

            // PayVipView reuses keys of QueryVipView such as Esc, F1, F2, F4 and F8. Exec keeps
            // them apart only through the class-name substring filter, so the two views stay
            // separate as long as neither class name occurs inside the other's key strings.
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Query, new QuickKey(" Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_SetFocus, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Edit, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Recharge, new QuickKey("F8", (int)System.Windows.Input.Key.F8, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_ReadCard, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Modify, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Renewal, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            #endregion

            //优惠券界面
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Check, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            // Shares F3 with CouponsView_Check just above. Neither is flagged IsLast, so for F3
            // Exec only ever chooses the first of the two in enumeration order.
            quickKeyDic.Add(QuickKeyDefined.CouponsView_NoUseCheck, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            // Tab is matched by its integer value like any other key. Whether a pressed Tab ever
            // reaches Exec depends on the caller passing it in.
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Available, new QuickKey("Tab", (int)System.Windows.Input.Key.Tab, ""));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_SellFuncOrReset, new QuickKey("F6", (int)System.Windows.Input.Key.F6, ""));

            #region 初始化

            // From here through the login view, each setup view gets Esc, usually Enter and a few
            // function keys. The same keys recur across views and are told apart only by the
            // class-name filter in Exec.
            quickKeyDic.Add(QuickKeyDefined.InitView_OpenQuick, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.InitView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.InitView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));

            #endregion 初始化

            #region 类型设置

            quickKeyDic.Add(QuickKeyDefined.SetTypeView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.SetTypeView_Erp, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            // F12 appears on only a few views; its value is matched like any other key.
            quickKeyDic.Add(QuickKeyDefined.SetTypeView_Saas, new QuickKey("F12", (int)System.Windows.Input.Key.F12, ""));

            #endregion 类型设置

            #region 服务器设置

            quickKeyDic.Add(QuickKeyDefined.SetServerView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.SetServerView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.SetServerView_SetServer, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));

            #endregion 服务器设置

            #region 商家设置

            quickKeyDic.Add(QuickKeyDefined.SetMerchantView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.SetMerchantView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.SetMerchantView_SetMerchant, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.SetMerchantView_SetStroe, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.SetMerchantView_OpenPosId, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));

            #endregion 商家设置

            #region 用户授权

            quickKeyDic.Add(QuickKeyDefined.UserAuthView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.UserAuthView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.UserAuthView_SetUserName, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.UserAuthView_SetPwd, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));

            #endregion 用户授权

            #region 登录

            quickKeyDic.Add(QuickKeyDefined.LoginView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.LoginView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.LoginView_SetUserName, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.LoginView_SetPwd, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));

            #endregion 登录

            #region 主界面

            // The cashier view has the largest block. Letter keys such as G, F, W and Q are stored
            // as bare Key values, and Exec compares only that integer, so modifier state plays no
            // part in matching in this class.
            quickKeyDic.Add(QuickKeyDefined.CashierView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_UpdatePwd, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ShiftLeave, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ReLogin, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_TopMinimize, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Upgrade, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Setting, new QuickKey("F7", (int)System.Windows.Input.Key.F7, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_About, new QuickKey("F8", (int)System.Windows.Input.Key.F8, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Hand, new QuickKey("G", (int)System.Windows.Input.Key.G, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_QueryItem, new QuickKey("F", (int)System.Windows.Input.Key.F, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_More, new QuickKey("W", (int)System.Windows.Input.Key.W, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_UpdateNumber, new QuickKey("Q", (int)System.Windows.Input.Key.Q, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_DeleteItem, new QuickKey("I", (int)System.Windows.Input.Key.I, ""));
            // Cashier functions with an empty name and -1 have no default key. UpdateQuickKey or
            // UpdateWorkspaceQuickKey can give them one through the mapper's lookup of function
            // numbers.
            quickKeyDic.Add(QuickKeyDefined.CashierView_GiveItem, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_UpdatePrice, new QuickKey("P", (int)System.Windows.Input.Key.P, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Discount, new QuickKey("O", (int)System.Windows.Input.Key.O, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_SalesMan, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Exchange, new QuickKey("D", (int)System.Windows.Input.Key.D, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Vip, new QuickKey("M", (int)System.Windows.Input.Key.M, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderDelete, new QuickKey("Delete", (int)System.Windows.Input.Key.Delete, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderDis, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderDiscount, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderReturn, new QuickKey("R", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderReprint, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipQuery, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipCharge, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_SettleDuty, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_SettleDay, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_BatchInventory, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_UnionPay, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_CashBox, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Minimize, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_TakeOut, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ClosePrint, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Shelling, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ClearZero, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderQuery, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_CheckDiscounts, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_GiftCoupon, new QuickKey("", -1, ""));
            // The cashier item-hotkey entries for add, subtract, multiply, divide and paging also
            // start without a key. They do nothing for a real key press until an update sets
            // KeyValue.
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemAdd, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemSub, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemMultiply, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemDivide, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemPageUp, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemPageDown, new QuickKey("", -1, ""));
            // The CashierDiscountDetail entries are added inside the cashier region but under
            // their own constants. Which view they answer to depends only on whether their key
            // strings contain the calling class name.
            quickKeyDic.Add(QuickKeyDefined.CashierDiscountDetail_Esc, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierDiscountDetail_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Practice, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_PayIn, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipCreditSettle, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipIntegralBalance, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipRegister, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_PayFail, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_PaySuccess, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_PayQuery, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Store, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipOpenCard, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipAdjustIntegral, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Cashs, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ICCardToggle, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipModify, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ChangeCard, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.CashierView_RefundCard, new QuickKey("", -1, ""));
            // The only entry in Init built with a fourth argument, true. In Exec, a candidate
            // whose IsLast is set runs only after the first non-last candidate with the same key
            // has declined or had no Func.
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipFastPay, new QuickKey("", -1, "",true));
            #endregion 主界面

            #region 商品分类跟商品选择

            // Enter and Esc for the item-class view. Enter and Escape values are shared by dozens
            // of views, and the class-name filter in Exec alone keeps them apart.
            quickKeyDic.Add(QuickKeyDefined.ItemClsAndItemView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.ItemClsAndItemView_Esc, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));

            #endregion 商品分类跟商品选择

            #region 商品编辑

            // ModifySaleItemView reuses cashier letters Q, I, P, O and D for matching functions.
            // Because lookups filter by class name first, the same letter can be bound on both
            // views without conflict.
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_UpdateNumber, new QuickKey("Q", (int)System.Windows.Input.Key.Q, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_DelItem, new QuickKey("I", (int)System.Windows.Input.Key.I, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_GiveItem, new QuickKey("", -1, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_UpdatePrice, new QuickKey("P", (int)System.Windows.Input.Key.P, ""));//软件变更,价格修改快捷键由O调整为P
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_Dis, new QuickKey("O", (int)System.Windows.Input.Key.O, ""));//软件变更,强制折扣快捷键由D调整为O
            // Y is bound here, while the cashier view's salesman entry starts with no key (-1).
            // The two differ unless an update sets them alike.
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_SaleMan, new QuickKey("Y", (int)System.Windows.Input.Key.Y, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_Exchange, new QuickKey("D", (int)System.Windows.Input.Key.D, ""));

            #endregion 商品编辑

            #region 数量修改

            // Esc and Enter for the quantity view follow the same pattern as the other small
            // dialogs.
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemAddNumberView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemAddNumberView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));

            #endregion 数量修改

            #region 挂单明细

            // HoldView binds all four arrows, Enter and, below, W and S as a second up/down pair.
            // Each is looked up separately by its own integer value.
            quickKeyDic.Add(QuickKeyDefined.HoldView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.HoldView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.HoldView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.HoldView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.HoldView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.HoldView_Restore, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.HoldView_DetailUp, new QuickKey("W", (int)System.Windows.Input.Key.W, ""));
            quickKeyDic.Add(QuickKeyDefined.HoldView_DetailDown, new QuickKey("S", (int)System.Windows.Input.Key.S, ""));
            #endregion 挂单明细

            #region 商品信息查询

            // The display names here carry a leading space; matching still uses the Escape and
            // Enter values, so it behaves like the unspaced entries.
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Close, new QuickKey(" Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Ok, new QuickKey(" Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_SetViewState, new QuickKey("F12", (int)System.Windows.Input.Key.F12, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Stock, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));

            #endregion 商品信息查询

            #region 退货

            // RefundTypeView uses Esc, Enter and the Up and Down keys only.
            quickKeyDic.Add(QuickKeyDefined.RefundTypeView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundTypeView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundTypeView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundTypeView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));

            // RefundQueryView binds Enter twice: QueryOk here and ReturnOk further down.
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_QueryOk, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_Return, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_KeyBorderSwitch, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_PayListUp, new QuickKey("W", (int)System.Windows.Input.Key.W, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_PayListDown, new QuickKey("S", (int)System.Windows.Input.Key.S, ""));
            // Shares Enter with RefundQueryView_QueryOk. Neither is flagged IsLast, so Exec
            // resolves Enter on this view to whichever comes first in enumeration and does not
            // look at the other.
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_ReturnOk, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_ReadCard, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));

            // RefundItemListView also mixes Enter, Esc, arrows, F3, F12 and keypad keys.
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_QueryOk, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_ShowDetail, new QuickKey("X", (int)System.Windows.Input.Key.X, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_ListUp, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_ListDown, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_Return, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            // Add and Subtract are numeric-keypad members of WPF's Key enum. The main-row plus and
            // minus keys have other values, OemPlus and OemMinus, which are the pairs held in
            // FilerDic.
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_QtyAdd, new QuickKey("Add", (int)System.Windows.Input.Key.Add, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_QtySub, new QuickKey("Subtract", (int)System.Windows.Input.Key.Subtract, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_SelectTxt, new QuickKey("F12", (int)System.Windows.Input.Key.F12, ""));

            // RefundGoodDetailView_Ok and RefundGoodDetailView_GetFocuse below both use Enter. The
            // first-match rule in Exec picks only one of them for Enter.
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_GetFocuse, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_SelectPrice, new QuickKey("P", (int)System.Windows.Input.Key.P, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_SelectQty, new QuickKey("Q", (int)System.Windows.Input.Key.Q, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_SelectReason, new QuickKey("W", (int)System.Windows.Input.Key.W, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_SelectAmt, new QuickKey("R", (int)System.Windows.Input.Key.R, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_AddQty, new QuickKey("Add", (int)System.Windows.Input.Key.Add, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_SubQty, new QuickKey("Subtract", (int)System.Windows.Input.Key.Subtract, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_DelReason, new QuickKey("Del", (int)System.Windows.Input.Key.Delete, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));

            // RefundPayView binds two paying keys, Enter and F1, as separate entries. Each needs
            // its own handler, and they never compete because their values differ.
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Pay, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Pay_F1, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Esc, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_EditPay, new QuickKey("X", (int)System.Windows.Input.Key.X, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_EditComplete, new QuickKey("F11", (int)System.Windows.Input.Key.F11, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_DelPay, new QuickKey("Del", (int)System.Windows.Input.Key.Delete, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));

            #endregion 退货

            #region 结算支付界面

            // PaymentView has the same nine-key layout as RefundPayView and RechargePaymentView.
            // The class-name filter in Exec is what stops these identical keys from crossing
            // views.
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Pay, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_EditPay, new QuickKey("X", (int)System.Windows.Input.Key.X, ""));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_EditComplete, new QuickKey("F11", (int)System.Windows.Input.Key.F11, ""));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_DelPay, new QuickKey("Del", (int)System.Windows.Input.Key.Delete, ""));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));

            // The gift, custom, bank and other pay dialogs below each get their own Enter and Esc
            // entries. Most add nothing else; the gift dialog adds F1.
            quickKeyDic.Add(QuickKeyDefined.GiftPayView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.GiftPayView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.GiftPayView_Vip, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));

            quickKeyDic.Add(QuickKeyDefined.CustomPayView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.CustomPayView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));

            quickKeyDic.Add(QuickKeyDefined.BankPayView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.BankPayView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));

            quickKeyDic.Add(QuickKeyDefined.XddPayView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.XddPayView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));

            // VoucherView binds Enter twice, for Query and Ok. As with other same-key pairs
            // without IsLast, Exec runs at most the first match.
            quickKeyDic.Add(QuickKeyDefined.VoucherView_Query, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.VoucherView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.VoucherView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));

            #region 福卡
            // F1 to F4 are four separate entries of the voucher view, each needing its own
            // handler.
            quickKeyDic.Add(QuickKeyDefined.VoucherView_DouYin, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.VoucherView_XinMeiDa, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.VoucherView_KouBei, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.VoucherView_KuaiShou, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            #endregion


            // The payment-wait dialog binds only Esc; any other key finds no entry for this view
            // and Exec returns false.
            quickKeyDic.Add(QuickKeyDefined.PayWaitDialog_Cancel, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));

            // Entries are added in F3, F1, F2 order. Since the three keys differ, insertion order
            // has no effect on which entry Exec picks.
            quickKeyDic.Add(QuickKeyDefined.PayTimeoutDialog_QueryPay, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.PayTimeoutDialog_PaySuccess, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.PayTimeoutDialog_PayFail, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));

            #endregion 结算支付界面

            #region 会员充值

            // RechargeView binds Esc, Enter, Tab, the arrows and several function keys, each as a
            // separate entry.
            quickKeyDic.Add(QuickKeyDefined.RechargeView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_OkOperate, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            // " Tab" carries a leading space only in its display name; Key.Tab is what gets
            // matched.
            quickKeyDic.Add(QuickKeyDefined.RechargeView_Check, new QuickKey(" Tab", (int)System.Windows.Input.Key.Tab, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_SelectTxt, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_ShowDetail, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_SetFocusGiving, new QuickKey("F6", (int)System.Windows.Input.Key.F6, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_ReadCard, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_Negative, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));

            // PlanDetailsView and QueryVipNewView below follow the Esc and Enter pattern.
            // QueryVipNewView adds arrows, F10 and F1.
            quickKeyDic.Add(QuickKeyDefined.PlanDetailsView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.PlanDetailsView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));

            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_KeyborderSwitch, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_ReadCard, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));

            // The recharge success view uses Enter for repeat printing and F5 for the bill, so
            // Enter here does not mean confirm as on most views.
            quickKeyDic.Add(QuickKeyDefined.RechargeSuccessView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargeSuccessView_PrintBill, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargeSuccessView_RepeatPrint, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));

            //支付
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Pay, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            // RechargePaymentView repeats PaymentView's nine keys. Only the class name passed to
            // Exec decides which view's handler runs.
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_EditPay, new QuickKey("X", (int)System.Windows.Input.Key.X, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_EditComplete, new QuickKey("F11", (int)System.Windows.Input.Key.F11, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_DelPay, new QuickKey("Del", (int)System.Windows.Input.Key.Delete, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));

            // The edit dialog below uses Key.Delete with the display name "Delete", while other
            // entries show the same key value as "Del". Matching is unaffected, since only the
            // value counts.
            quickKeyDic.Add(QuickKeyDefined.VipPayListEditDialog_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.VipPayListEditDialog_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.VipPayListEditDialog_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.VipPayListEditDialog_Del, new QuickKey("Delete", (int)System.Windows.Input.Key.Delete, ""));
            #endregion 会员充值

            #region  已开通会员
            // PaidVipView and its detail and success views below each bind a small key set. The
            // success view uses Enter to return and F5 to print.
            quickKeyDic.Add(QuickKeyDefined.PaidVipView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.PaidVipView_Pay, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.PaidVipView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.PaidVipView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.PaidVipView_Detail, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));

            quickKeyDic.Add(QuickKeyDefined.PaidVipDetailView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.PaidVipDetailView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));

            quickKeyDic.Add(QuickKeyDefined.PaidVipSuccessView_Print, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.PaidVipSuccessView_Return, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));

            quickKeyDic.Add(QuickKeyDefined.VoucherPayFailView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.VoucherPayFailView_Sure, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            #endregion
            #region 批量盘点
            // The browse view mixes Tab, F1 to F4, letters and arrows. " Q" and " W" carry leading
            // spaces in their display names only.
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Switch, new QuickKey("Tab", (int)System.Windows.Input.Key.Tab, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Today, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Yesterday, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Sevendays, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Thirtydays, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Draft, new QuickKey(" Q", (int)System.Windows.Input.Key.Q, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Complete, new QuickKey(" W", (int)System.Windows.Input.Key.W, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Add, new QuickKey("A", (int)System.Windows.Input.Key.A, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            // The display name is a lowercase "i", but the stored value is Key.I, the same value
            // the uppercase entries use, so matching is identical.
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_CheckStatus, new QuickKey("i", (int)System.Windows.Input.Key.I, ""));

            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));

            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_Sure, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_QueryItem, new QuickKey("F", (int)System.Windows.Input.Key.F, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_UpdateNumber, new QuickKey("Q", (int)System.Windows.Input.Key.Q, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_DeleteItem, new QuickKey("I", (int)System.Windows.Input.Key.I, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_OrderDelete, new QuickKey("Delete", (int)System.Windows.Input.Key.Delete, ""));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_Complete, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            #endregion 批量盘点
            #region 订单上传
            // The upload dialog binds only Esc and Tab.
            quickKeyDic.Add(QuickKeyDefined.OrderUploadDialog_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderUploadDialog_Change, new QuickKey("Tab", (int)System.Windows.Input.Key.Tab, ""));
            #endregion
            #region 订单查询
            // OrderInquiryDialog binds many function keys. F4 is used twice further down.
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Change, new QuickKey("Tab", (int)System.Windows.Input.Key.Tab, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Reatil, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Cz, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Sync, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Store, new QuickKey("F6", (int)System.Windows.Input.Key.F6, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Detail, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            // Reprint entries across the order views below use F9 with "09" as third argument. The
            // same "09" appears on MoreDialog_Reprint, which has 0 as key value.
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Reprint, new QuickKey("F9", (int)System.Windows.Input.Key.F9, "09"));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Return, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_BackCharge, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            // Shares F4 with OrderInquiryDialog_BackCharge just above. Without an IsLast flag,
            // Exec picks only the first of the two in enumeration order for F4.
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_StartSync, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_SyncRecord, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_ReadCard, new QuickKey("F6", (int)System.Windows.Input.Key.F6, ""));


            // Each order detail view gets its own F10 or F9 entries under distinct constants. They
            // share key values but are separated by the class-name filter.
            quickKeyDic.Add(QuickKeyDefined.OrderRetailDetailsView_ReturnGoods, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderStoreDetailsView_Return, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderStoreDetailsView_Reprint, new QuickKey("F9", (int)System.Windows.Input.Key.F9, "09"));
            quickKeyDic.Add(QuickKeyDefined.OrderRetailDetailsView_Reprint, new QuickKey("F9", (int)System.Windows.Input.Key.F9, "09"));
            quickKeyDic.Add(QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint, new QuickKey("F9", (int)System.Windows.Input.Key.F9, "09"));
            quickKeyDic.Add(QuickKeyDefined.OrderDebtRepaymentDetailsView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderRechargeDetailsView_Reprint, new QuickKey("F9", (int)System.Windows.Input.Key.F9, "09"));
            quickKeyDic.Add(QuickKeyDefined.OrderRechargeDetailsView_BackChange, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            quickKeyDic.Add(QuickKeyDefined.OrderExChangeOrderDetailsView_Reprint, new QuickKey("F9", (int)System.Windows.Input.Key.F9, "09"));
            quickKeyDic.Add(QuickKeyDefined.OrderRefundCardDetailsView_Reprint, new QuickKey("F9", (int)System.Windows.Input.Key.F9, "09"));
            #endregion
            #region 抹零
            // The round-up view binds only Esc and Enter.
            quickKeyDic.Add(QuickKeyDefined.RoundUpView_Cancel, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.RoundUpView_OK, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            #endregion
            #region 预售单
            // Esc and Enter display names again carry a leading space; F10, arrows and F5 follow
            // the usual pattern.
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_Close, new QuickKey(" Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_Ok, new QuickKey(" Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_SetViewState, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_Stock, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            #endregion
            #region 修改支付密码
            // The pay-password and password views below have identical layouts: Enter, Esc, F1, F5
            // and F8.
            quickKeyDic.Add(QuickKeyDefined.ModifyPayPasswordView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPayPasswordView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPayPasswordView_Old, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPayPasswordView_New, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPayPasswordView_Verify, new QuickKey("F8", (int)System.Windows.Input.Key.F8, ""));
            #endregion
            #region 修改密码
            quickKeyDic.Add(QuickKeyDefined.ModifyPwdView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPwdView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPwdView_Old, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPwdView_New, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPwdView_Verify, new QuickKey("F8", (int)System.Windows.Input.Key.F8, ""));
            #endregion
            #region 转增窗口
            // GiveDialog binds Esc, Enter, F5, Tab, F8, arrows and the keypad plus and minus keys.
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Save, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Change, new QuickKey("Tab", (int)System.Windows.Input.Key.Tab, ""));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_State, new QuickKey("F8", (int)System.Windows.Input.Key.F8, ""));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            // "+" and "-" are display names only; the values are keypad Add and Subtract, the same
            // values other entries label "Add" and "Subtract".
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_AddItem, new QuickKey("+", (int)System.Windows.Input.Key.Add, ""));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_SubItem, new QuickKey("-", (int)System.Windows.Input.Key.Subtract, ""));
            #endregion
            #region 微信优惠券验证弹框
            // The coupon check dialog binds only Esc and Enter.
            quickKeyDic.Add(QuickKeyDefined.GiftCouponView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.GiftCouponView_OK, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            #endregion
            #region 修改PosId跟密码
            // The POS-id dialog below uses Esc, Enter, F1 and F5, the same layout as UserAuthView.
            quickKeyDic.Add(QuickKeyDefined.ModifyPosView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPosView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPosView_SetPos, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.ModifyPosView_SetPwd, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            #endregion
            #region 门店流水
            // StoreRevenueView has no Esc entry of its own. Escape on that view finds no
            // candidate, and Exec returns false.
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueView_SetNext, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));

            // The details view binds Tab and F1 to F5 as separate entries, plus Esc, Enter and
            // left and right.
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Next, new QuickKey("Tab", (int)System.Windows.Input.Key.Tab, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Price, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Qty, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Amt, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Mark, new QuickKey("F4", (int)System.Windows.Input.Key.F4, ""));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_SystemKey, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));

            #endregion

            #region 会员办理功能
            //简易查询会员
            quickKeyDic.Add(QuickKeyDefined.VipQueryShortView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            // The short VIP query view binds Esc, Enter and F1.
            quickKeyDic.Add(QuickKeyDefined.VipQueryShortView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.VipQueryShortView_Read, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));

            //会员开卡
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            // Confirmation is on F5 here while Enter is a separate entry below, so each needs its
            // own handler.
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenView_Ok, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenView_Change, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenView_SystemKey, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));


            //会员积分调整
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            // The points adjustment view uses Enter and F5 as two distinct entries, like the
            // card-open view.
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_Ok, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_Next, new QuickKey("Tab", (int)System.Windows.Input.Key.Tab, ""));
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_Change, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_SystemKey, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));

            //柚数开卡系统热键
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenYoushuView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            // This card-open variant repeats the previous view's keys and adds one more F1 entry
            // at the end.
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenYoushuView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenYoushuView_Ok, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenYoushuView_Change, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenYoushuView_SystemKey, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            // Shares F1 with VipCardOpenYoushuView_SystemKey above. Neither is flagged IsLast, so
            // Exec only runs the first of the two in enumeration order.
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenYoushuView_SeleceCategory, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            #endregion

            #region 退款方式
            // ExchangeTypeView binds Esc, Enter, Up and Down.
            quickKeyDic.Add(QuickKeyDefined.ExchangeTypeView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.ExchangeTypeView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.ExchangeTypeView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.ExchangeTypeView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));

            //换货
            quickKeyDic.Add(QuickKeyDefined.ExchangeGoodsView_Close, new QuickKey(" Esc", (int)System.Windows.Input.Key.Escape, ""));
            // " Enter" on the goods exchange view carries a leading space only in its display
            // name.
            quickKeyDic.Add(QuickKeyDefined.ExchangeGoodsView_Return, new QuickKey(" Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.ExchangeGoodsView_Change, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.ExchangeGoodsView_KeyBorderSwitch, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));

            #endregion

            //选择商品弹窗
            quickKeyDic.Add(QuickKeyDefined.QueryGoodsItemView_KeyBorderSwitch, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            // QueryGoodsItemView has no Esc entry. Escape there finds no candidate and Exec
            // returns false.
            quickKeyDic.Add(QuickKeyDefined.QueryGoodsItemView_OK, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryGoodsItemView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryGoodsItemView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));

            //后台查看商品信息弹窗   页面
            quickKeyDic.Add(QuickKeyDefined.CashGoodsView_Close, new QuickKey(" Esc", (int)System.Windows.Input.Key.Escape, ""));
            // CashGoodsView binds Esc with a spaced display name, Enter and Up/Down.
            quickKeyDic.Add(QuickKeyDefined.CashGoodsView_Return, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.CashGoodsView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.CashGoodsView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));

            //后台IC卡类型


            quickKeyDic.Add(QuickKeyDefined.ChangeICardTypeView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            // The IC card type view follows the Esc, Enter, Up, Down pattern.
            quickKeyDic.Add(QuickKeyDefined.ChangeICardTypeView_Ok, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.ChangeICardTypeView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.ChangeICardTypeView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));


            //IC卡 不可换卡
            quickKeyDic.Add(QuickKeyDefined.ReadICardNoChangeView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            // F1 and F10 are two separate entries on this view, next to Esc and Enter.
            quickKeyDic.Add(QuickKeyDefined.ReadICardNoChangeView_Change, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.ReadICardNoChangeView_ChangeReadIC, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.ReadICardNoChangeView_ChangeICsEnter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));

            //IC卡 查询信息界面
            quickKeyDic.Add(QuickKeyDefined.ReadICardQueryView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            // The IC query view binds Esc, F1 and Enter.
            quickKeyDic.Add(QuickKeyDefined.ReadICardQueryView_Read, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.ReadICardQueryView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));



            //小程序银行卡使用
            quickKeyDic.Add(QuickKeyDefined.PayInView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            // PayInView binds Enter, F1, F2, Esc and all four arrows.
            quickKeyDic.Add(QuickKeyDefined.PayInView_PayIn, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.PayInView_PayInNew, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.PayInView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.PayInView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.PayInView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.PayInView_Left, new QuickKey("Left", (int)System.Windows.Input.Key.Left, ""));
            quickKeyDic.Add(QuickKeyDefined.PayInView_Right, new QuickKey("Right", (int)System.Windows.Input.Key.Right, ""));

            // ChangeCardView binds F1, F2, F3 and F5 as separate entries besides Esc and Enter.
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_Read, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_ShowOldCard, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_ShowNewCard, new QuickKey("F3", (int)System.Windows.Input.Key.F3, ""));
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_OKChangeCard, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));


            // The card-number check view binds Esc, F1 and Enter.
            quickKeyDic.Add(QuickKeyDefined.VipCardNoCheckView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.VipCardNoCheckView_Read, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.VipCardNoCheckView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));

            // The small VIP query view adds Up, Down and F10 to Esc, F1 and Enter.
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_Read, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_Up, new QuickKey("Up", (int)System.Windows.Input.Key.Up, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_Down, new QuickKey("Down", (int)System.Windows.Input.Key.Down, ""));
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_KeyborderSwitch, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));

            // The VIP info view uses F1, F2, F5 and F10 beside Esc and Enter.
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_RechargeBalance, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_EChange, new QuickKey("F2", (int)System.Windows.Input.Key.F2, ""));
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_Change, new QuickKey("F10", (int)System.Windows.Input.Key.F10, ""));
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_RePrint, new QuickKey("F5", (int)System.Windows.Input.Key.F5, ""));
            //礼品券使用确认弹窗
            quickKeyDic.Add(QuickKeyDefined.VipGiftVerificationView_Enter, new QuickKey("Enter", (int)System.Windows.Input.Key.Enter, ""));
            // The gift verification view binds Enter and F1 only.
            quickKeyDic.Add(QuickKeyDefined.VipGiftVerificationView_Verification, new QuickKey("F1", (int)System.Windows.Input.Key.F1, ""));
            // PosSaveView binds only Esc. It is the last Add, so it is also the last entry Init
            // puts into the table.
            quickKeyDic.Add(QuickKeyDefined.PosSaveView_Close, new QuickKey("Esc", (int)System.Windows.Input.Key.Escape, ""));
        }

        /// <summary>
        ///  设置静态的quickKeyManage 符合单例模式
        /// </summary>
        public static QuickKeyManager Instance { get => _instance; set => _instance = value; }
    }
}
