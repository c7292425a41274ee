using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace App.Views
{
    public sealed partial class AccountListPage
    {
        /// <summary>
        /// Puts the given items back into the faded-out panel in their new order, then fades the
        /// panel in.
        /// </summary>
        private void ShowInOrder(Panel panel, IEnumerable<UIElement> items)
        {
            panel.Children.Clear();
            foreach (var item in items)
            {
                panel.Children.Add(item);
            }
            var storyboard = (Storyboard)this.FindResource("ShowAnimation");
            storyboard.Begin(panel);
        }

        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Shows the account list anew once a sign-in has been saved.
            /// </summary>
            internal void ShowAccountList()
            {
                MainWindow2.ShowOverlayElement(new AccountListPage());
            }
        }

        private sealed partial class ActivationArgs
        {
            /// <summary>
            /// After the removed account's fade-out, takes its tile and card out of the panels
            /// and lists.
            /// </summary>
            internal void OnAccountFaded(object sender, EventArgs e)
            {
                FindTile = tile => tile.GetAccount() == Account;
                FindRow = card => card.GetAccount() == Account;
                var foundTile = Owner.tiles.Find(FindTile);
                if (foundTile != null)
                {
                    Owner.GridPanel.Children.Remove(foundTile);
                    Owner.tiles.Remove(foundTile);
                }
                var foundCard = Owner.cards.Find(FindRow);
                if (foundCard != null)
                {
                    Owner.ListPanel.Children.Remove(foundCard);
                    Owner.cards.Remove(foundCard);
                }
            }
        }

        private sealed partial class GridFadeContext
        {
            /// <summary>
            /// Sort state 0: the tiles in load order.
            /// </summary>
            internal void OnGridFaded(object sender, EventArgs e)
            {
                Owner.ShowInOrder(Owner.GridPanel, Owner.tiles);
            }
        }

        private sealed partial class GridFadeArgs
        {
            /// <summary>
            /// Sort states 1 and 2: the tiles by account name, ascending when Visible is true.
            /// </summary>
            internal void OnGridFaded(object sender, EventArgs e)
            {
                var ordered = Visible
                    ? Owner.tiles.OrderBy(DelegateCache.TileNameSelector ?? (DelegateCache.TileNameSelector = tile => tile.GetAccount().Name))
                    : Owner.tiles.OrderByDescending(DelegateCache.TileKeySelector ?? (DelegateCache.TileKeySelector = tile => tile.GetAccount().Name));
                Owner.ShowInOrder(Owner.GridPanel, ordered);
            }
        }

        private sealed partial class ListFadeArgs
        {
            /// <summary>
            /// Sort states 1 and 2: the cards by account name, ascending when Visible is true.
            /// </summary>
            internal void OnListFaded(object sender, EventArgs e)
            {
                var ordered = Visible
                    ? Owner.cards.OrderBy(DelegateCache.RowNameSelector ?? (DelegateCache.RowNameSelector = card => card.GetAccount().Name))
                    : Owner.cards.OrderByDescending(DelegateCache.RowKeySelector ?? (DelegateCache.RowKeySelector = card => card.GetAccount().Name));
                Owner.ShowInOrder(Owner.ListPanel, ordered);
            }
        }

        private sealed partial class ListFadeContext
        {
            /// <summary>
            /// Sort state 0: the cards in load order.
            /// </summary>
            internal void OnListFaded(object sender, EventArgs e)
            {
                Owner.ShowInOrder(Owner.ListPanel, Owner.cards);
            }
        }
    }
}
