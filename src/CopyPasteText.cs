/*
 * Copies uilabel's text to the system clipboard and pastes clipboard text into myPaste, using one
 * TextEditor created in Awake. Ctrl+C copies and Ctrl+V pastes. A click does both in turn, so
 * myPaste ends up showing uilabel's text, and copyPasteID keeps the last pasted string.
 */
using UnityEngine;

public class CopyPasteText : MonoBehaviour {

    public string copyPasteID = string.Empty;

    TextEditor mTe;
    public UILabel uilabel;
    public UILabel myPaste;

    void Awake()
    {
        mTe = new TextEditor();
    }
    void Start()
    {
    }
	void Update ()
    {
	}

    void OnGUI()
    {
        Event e = Event.current;
        if (e.type == EventType.KeyDown && e.control)
        {
            if (e.keyCode == KeyCode.C)
            {
                mTe.content = new GUIContent(uilabel.text);
                // Copy acts on the selection, so the whole content is selected first.
                mTe.SelectAll();
                mTe.Copy();

                print("按住C跟Ctrl");
            }
            else if (e.keyCode == KeyCode.V)
            {
                // Emptying the content and selecting it again makes the result of Paste exactly the clipboard text.
                mTe.content.text = "";
                mTe.SelectAll();
                mTe.Paste();

                print("貼上");
                copyPasteID = mTe.content.text;
                myPaste.text = copyPasteID;
            }
        }
    }

    void OnClick()
    {
        mTe.content = new GUIContent(uilabel.text);
        mTe.SelectAll();
        mTe.Copy();

        print("複製");

        mTe.content.text = "";
        mTe.SelectAll();
        mTe.Paste();
        print("貼上");
        copyPasteID = mTe.content.text;
        myPaste.text = copyPasteID;

    }
}
