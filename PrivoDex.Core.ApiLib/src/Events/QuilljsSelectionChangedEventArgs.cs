/*
 * Event data for a rich-text selection change: the formatting attribute strings active on the
 * selection, its start index and length, and the selected text.
 */
using System;
using System.Collections.Generic;

namespace PrivoDex.Core.ApiLib.Events
{
	public class QuilljsSelectionChangedEventArgs : EventArgs
	{
		public QuilljsSelectionChangedEventArgs(IEnumerable<string> selectionFormattingsAttributes, int startIndex, int lenght, string selection)
		{
			SelectionFormattingAttributes = selectionFormattingsAttributes;
			StartIndex = startIndex;
			Lenght = lenght;
			Selection = selection;
		}

		public IEnumerable<string> SelectionFormattingAttributes { get; }
		public int StartIndex { get; }
		public int Lenght { get; }
		public string Selection { get; }
	}
}
