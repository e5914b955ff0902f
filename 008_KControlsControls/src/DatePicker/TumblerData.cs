using System.Collections.Generic;
using System.ComponentModel;

namespace K.Controls.Controls.DatePicker
{
    /// <summary>
    /// 日期选择器的一个滚轮：选项、选中下标与选中项，变化时通知绑定
    /// </summary>
    public class TumblerData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private List<DataEx> values = new List<DataEx>();
        /// <summary>
        /// Assigning a new list re-raises all three notifications, because SelectedValue depends on
        /// both the list and the index.
        /// </summary>
        public List<DataEx> Values
        {
            get { return values; }
            set
            {
                values = value;
                TriggerUpdate();
            }
        }

        private int selectedValueIndex;
        /// <summary>
        /// There is no range check here. An out-of-range index is stored as is, and SelectedValue
        /// then reads null.
        /// </summary>
        public int SelectedValueIndex
        {
            get { return selectedValueIndex; }
            set
            {
                selectedValueIndex = value;
                OnPropertyChanged("SelectedValueIndex");
                // SelectedValue is computed, so its change must be raised here by hand.
                OnPropertyChanged("SelectedValue");
            }
        }

        /// <summary>
        /// 选中项（DataEx），下标越界时为 null
        /// </summary>
        public object SelectedValue => values != null && selectedValueIndex >= 0 && selectedValueIndex < values.Count ? values[selectedValueIndex] : null;

        /// <summary>
        /// 滚轮类型："月" 或 "日"
        /// </summary>
        public string SelType { get; set; }

        /// <summary>
        /// 滚轮后的分隔符
        /// </summary>
        public string Seperator { get; set; }

        /// <summary>
        /// 重新通知所有绑定，使转换器重新计算
        /// </summary>
        public void TriggerUpdate()
        {
            OnPropertyChanged("Values");
            OnPropertyChanged("SelectedValueIndex");
            OnPropertyChanged("SelectedValue");
        }

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
