// Stand-in for the SegmentedControl.FormsPlugin package, which no registry here serves: a row of
// options of which one is selected.
using System.Collections.Generic;
using Xamarin.Forms;

namespace SegmentedControl.FormsPlugin.Abstractions
{
    /// <summary>
    /// Nothing draws this view and no event fires on selection; only SelectedSegment changes, by
    /// binding or by taps.
    /// </summary>
    public class SegmentedControl : View
    {
        public static readonly BindableProperty SelectedSegmentProperty =
            BindableProperty.Create(nameof(SelectedSegment), typeof(int), typeof(SegmentedControl), 0);

        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(SegmentedControl), Color.Default);

        public int SelectedSegment
        {
            get => (int)GetValue(SelectedSegmentProperty);
            set => SetValue(SelectedSegmentProperty, value);
        }

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        public IList<SegmentedControlOption> Children { get; } = new List<SegmentedControlOption>();
    }

    public class SegmentedControlOption
    {
        public string Text { get; set; }
    }
}
