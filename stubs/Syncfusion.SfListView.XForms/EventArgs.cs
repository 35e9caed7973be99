// Stands in for the event arguments of Syncfusion.ListView.XForms.SfListView's tap, selection, swipe and drag events.
using System;

namespace Syncfusion.ListView.XForms
{
    public enum DragAction
    {
        Start,
        Drop
    }

    public class ItemTappedEventArgs : EventArgs
    {
        internal ItemTappedEventArgs(object itemData) => ItemData = itemData;

        public object ItemData { get; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        internal ItemSelectionChangedEventArgs()
        {
        }
    }

    public class SwipingEventArgs : EventArgs
    {
        internal SwipingEventArgs(object itemData) => ItemData = itemData;

        public object ItemData { get; }
    }

    public class ResetSwipeEventArgs : EventArgs
    {
        internal ResetSwipeEventArgs(object itemData) => ItemData = itemData;

        public object ItemData { get; }
    }

    public class ItemDraggingEventArgs : EventArgs
    {
        internal ItemDraggingEventArgs(DragAction action, int oldIndex, int newIndex)
        {
            Action = action;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public DragAction Action { get; }
        public int OldIndex { get; }
        public int NewIndex { get; }
    }
}
