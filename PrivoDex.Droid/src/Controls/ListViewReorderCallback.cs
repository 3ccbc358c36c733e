/*
 * Lets rows be dragged in any direction to reorder them, with swiping disabled, and forwards each
 * move to a reorder listener that decides whether it is accepted.
 */
using Android.Runtime;
using AndroidX.RecyclerView.Widget;

namespace PrivoDex.Droid.Controls;

public class ListViewReorderCallback : ItemTouchHelper.SimpleCallback
{
    private readonly IListViewReorderListener _reorderListener;

    public ListViewReorderCallback(IListViewReorderListener reorderListener)
        : base(
            ItemTouchHelper.Up |
            ItemTouchHelper.Down |
            ItemTouchHelper.Start |
            ItemTouchHelper.End, 0)
    {
        _reorderListener = reorderListener;
    }

    protected ListViewReorderCallback(nint javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder source,
        RecyclerView.ViewHolder destination)
    {
        if (_reorderListener == null)
        {
            // Without a listener every move is rejected.
            return false;
        }

        var fromPos = source.BindingAdapterPosition;
        var toPos = destination.BindingAdapterPosition;

        // The adapter is told of the move before the listener is asked, and regardless of its
        // answer.
        recyclerView.GetAdapter().NotifyItemMoved(fromPos, toPos);

        return _reorderListener.OnMove(fromPos, toPos);
    }

    public override void OnSwiped(RecyclerView.ViewHolder source, int direction)
    {
    }

    public override void OnMoved(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, int fromPos,
        RecyclerView.ViewHolder target, int toPos, int x, int y)
    {
        if (_reorderListener == null)
        {
            base.OnMoved(recyclerView, viewHolder, fromPos, target, toPos, x, y);
            return;
        }

        // With a listener, the base handling is skipped and only the listener is told.
        _reorderListener.OnMoved(fromPos, toPos);
    }
}
