/*
 * Contract for the rich-text editor: its HTML and placeholder, events for selection and content
 * changes, and calls that apply or remove formats, lists and alignments.
 */
using System;
using PrivoDex.Core.ApiLib.Events;

namespace PrivoDex.Core.ApiLib.Controls
{
	public interface IQuilljsEditor
	{
		event EventHandler<QuilljsSelectionChangedEventArgs> SelectionChanged; 

		event EventHandler HtmlChanged;

		string Html { get; set; }

		string Placeholder { get; set; }

		void SetFormat(string formattingAttribute, bool apply);

		void SetList(string formattingAttribute, bool apply);

	    void SetAlignment(string formattingAttribute);

		void EndEditing();
	}
}
