/*
 * Exposes a bindable GuideSource collection of EpgItem for the guide to display. It also turns a
 * cancel click into a bubbling CancelEpgClick routed event that containing elements can handle.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using belreren.M3U.Models;

namespace App.Views
{
    public sealed partial class EpgGuideControl
    {
        public EpgGuideControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to null, so there are no items until a collection is set or bound.
        /// </summary>
        public static readonly DependencyProperty GuideSourceProperty = DependencyProperty.Register(StringTable.afk(1089888678), typeof(ObservableCollection<EpgItem>),
            typeof(EpgGuideControl), new PropertyMetadata(null));

        public ObservableCollection<EpgItem> GuideSource
        {
            get { return (ObservableCollection<EpgItem>)GetValue(GuideSourceProperty); }
            set { SetValue(GuideSourceProperty, value); }
        }

        public static readonly RoutedEvent CancelEpgClickEvent = EventManager.RegisterRoutedEvent(StringTable.afk(1089888724), RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(EpgGuideControl));

        public event RoutedEventHandler CancelEpgClick
        {
            add { AddHandler(CancelEpgClickEvent, value); }
            remove { RemoveHandler(CancelEpgClickEvent, value); }
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            // The source is set to the control itself, so handlers can tell which guide raised the
            // event.
            RaiseEvent(new RoutedEventArgs(CancelEpgClickEvent, this));
        }
    }
}
