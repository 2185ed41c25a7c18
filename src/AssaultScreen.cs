/*
 * Assault screen window that, each time it opens, adds a note item for every climax note in the
 * game state it has not added yet. The notes and noteItems lists share indices. The notes window's
 * callback uses shownIdex as an index into both lists to clear the new flag on the note and on its
 * item.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssaultScreen : BaseWindowSingleton<AssaultScreen>
{
    [SerializeField]
    private ClimaxNoteList NoteList;

    private List<ClimaxNote> notes = new List<ClimaxNote>();
    private List<ClimaxNoteItem> noteItems = new List<ClimaxNoteItem>();


    public override void Open() {
        base.Open();
    }

    protected override void OnOpen() {
        base.OnOpen();
        AddNotes();
    }

    private void AddNotes() {
        foreach (var note in GameManager.State.Climax.Notes) {
            if (this.notes.Contains(note)) {
                continue;
            }
            AddNote(note);
        }
        BaseWindowSingleton<ClimaxNotesWindow>.PreloadWindow();
    }

    private void AddNote(ClimaxNote note) {
        ClimaxNoteItem item = null;
        item = NoteList.AddNewNote(note, !note.IsNew, delegate () {
            BaseWindowSingleton<ClimaxNotesWindow>.Instance.Show(note, shownIdex => {
                this.notes[shownIdex].IsNew = false;
                this.noteItems[shownIdex].IsNew = false;
            });
        });
        item.IsNew = note.IsNew;   
        this.notes.Add(note);
        this.noteItems.Add(item);
    }
}
