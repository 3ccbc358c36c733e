namespace PrivoDex.Droid.Controls
{
    /// <summary>
    /// Told by ListViewReorderCallback about drags: OnMove asks whether an item may move from one
    /// adapter position to another, OnMoved reports a move that happened.
    /// </summary>
    public interface IListViewReorderListener
    {
        bool OnMove(int sourceIndex, int destinationIndex);

        void OnMoved(int sourceIndex, int destinationIndex);
    }
}
