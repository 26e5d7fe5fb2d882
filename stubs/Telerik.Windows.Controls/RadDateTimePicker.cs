// Stand-in for Telerik.Windows.Controls.RadDateTimePicker and RadDatePicker: a WPF DatePicker with SelectedValue, DateTimeText and SelectionChanged.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadDateTimePicker : DatePicker
    {
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue", typeof(DateTime?), typeof(RadDateTimePicker),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedValueChanged));

        public static readonly DependencyProperty CultureProperty =
            DependencyProperty.Register("Culture", typeof(CultureInfo), typeof(RadDateTimePicker));

        private bool _syncing;

        /// <summary>The chosen date and time; null when none.</summary>
        public DateTime? SelectedValue
        {
            get { return (DateTime?)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        /// <summary>The culture the caller chose for the dates; kept, the box itself formats by its Language.</summary>
        public CultureInfo Culture
        {
            get { return (CultureInfo)GetValue(CultureProperty); }
            set { SetValue(CultureProperty, value); }
        }

        /// <summary>The text in the input box.</summary>
        public string DateTimeText
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>Raised when SelectedValue changes.</summary>
        public event SelectionChangedEventHandler SelectionChanged;

        private static void OnSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (RadDateTimePicker)d;
            var newValue = (DateTime?)e.NewValue;
            picker._syncing = true;
            try
            {
                picker.SelectedDate = newValue;
            }
            finally
            {
                picker._syncing = false;
            }
            picker.SelectionChanged?.Invoke(picker, new SelectionChangedEventArgs(SelectedDateChangedEvent,
                e.OldValue == null ? new object[0] : new[] { e.OldValue },
                newValue == null ? new object[0] : new object[] { newValue }));
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            if (_syncing)
                return;
            DateTime? date = SelectedDate;
            DateTime? old = SelectedValue;
            // The calendar here picks only a date, so a picked date keeps the time of day the
            // value already held; Telerik's RadDateTimePicker also has a clock part for choosing
            // the time.
            if (date.HasValue && old.HasValue && date.Value.TimeOfDay == TimeSpan.Zero)
                date = date.Value.Date + old.Value.TimeOfDay;
            if (date != old)
                SelectedValue = date;
        }
    }

    public class RadDatePicker : RadDateTimePicker
    {
    }
}
