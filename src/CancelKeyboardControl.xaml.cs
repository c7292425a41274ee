/*
 * Raises a bubbling routed event when OnCancelClick handles a click, so any containing element can
 * react through CancelKeyboardClick or an attached handler for CancelKeyboardClickEvent.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    public sealed partial class CancelKeyboardControl
    {
        public CancelKeyboardControl()
        {
            InitializeComponent();
        }

        public static readonly RoutedEvent CancelKeyboardClickEvent = EventManager.RegisterRoutedEvent(StringTable.afk(1089889071),
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CancelKeyboardControl));

        public event RoutedEventHandler CancelKeyboardClick
        {
            add { AddHandler(CancelKeyboardClickEvent, value); }
            remove { RemoveHandler(CancelKeyboardClickEvent, value); }
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            // The control itself is the source, whichever inner element was clicked.
            RaiseEvent(new RoutedEventArgs(CancelKeyboardClickEvent, this));
        }
    }
}
