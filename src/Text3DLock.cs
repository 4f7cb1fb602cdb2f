/*
 * Code-style lock whose buttons each cycle through a list of labels, either the serialized labels
 * or the digits 0 to 9. Awake sets every button to the first label and records a per-button tap
 * count and current text. Each tap advances one button, then reports that button to OnStringChange
 * and the joined texts of all buttons to OnCheck.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using StageExtension;
using Malee;

/// <summary>
/// テキストを切り替えて入力するロッククラス
/// </summary>
public class Text3DLock : MonoBehaviour
{
    public enum InputType
    {
        STRING,
        NUMBER
    }

    /// <summary>
    /// チェック処理
    /// </summary>
    public event PushedKeyCheckToString OnCheck;

	private List<string> number_labels = new List<string>()
	{
		"0",
		"1",
		"2",
		"3",
		"4",
		"5",
		"6",
		"7",
		"8",
		"9",
	};
	
	[SerializeField]
	InputType inputtype;
	
	[SerializeField]
    [Reorderable] private StringList labels;

    [SerializeField]
    [Reorderable] private ButtonTextMeshList buttons;

    [SerializeField]
    private Sprite pushed;

    public event Action<ButtonTextMesh> OnStringChange;
	
	private bool isanswer;
    public bool IsAnswer {
        get
        {
			return this.isanswer;
        }
        set
        {
			this.isanswer = value;
        }
    }
	
	private List<int> tapcounts = new List<int>();
	private List<string> inputs = new List<string>();


    private void OnDestroy()
    {
        if (this.gameObject == null)
        {
            return;
        }
        this.OnCheck = null;
    }

    private void Awake()
    {
		// In STRING mode labels must hold at least one entry; tapcounts and inputs get one slot
		// per button, indexed the same as buttons.
		for (int i = 0; i < this.buttons.Count; i++)
		{
			if (this.inputtype == InputType.STRING)
			{
				this.buttons[i].Text = this.labels[0];
			}
			else if (this.inputtype == InputType.NUMBER)
			{
				this.buttons[i].Text = this.number_labels[0];
			}
			this.tapcounts.Add(0);
			this.inputs.Add(this.buttons[i].Text);
		}
    }

    public void OnTextMesh(int index)
    {
		// Once IsAnswer is set, taps are ignored and no sound plays.
		if (this.IsAnswer)
		{
			return;
		}
		AudioController.Play("lock_btn");
		
		var tapcount = this.tapcounts[index];
		
		if (this.inputtype == InputType.STRING)
		{
			// Wraps after the last label: with three labels a count of 2 returns to 0.
			tapcount = (tapcount < (this.labels.Count - 1)) ? (tapcount + 1) : 0;
			this.buttons[index].Text = this.labels[tapcount];
		}
		else if (this.inputtype == InputType.NUMBER)
		{
			// Digits wrap the same way, so tapping a button showing 9 shows 0 again.
			tapcount = (tapcount < (this.number_labels.Count - 1)) ? (tapcount + 1) : 0;
			this.buttons[index].Text = this.number_labels[tapcount];
		}
		
		this.tapcounts[index] = tapcount;
		this.inputs[index] = this.buttons[index].Text;

        if (this.OnStringChange != null)
        {
            this.OnStringChange(this.buttons[index]);
        }

        if (this.OnCheck != null)
        {
			// OnCheck receives the texts of every button, not just the one tapped.
			this.OnCheck(this.inputs.Join());
        }
    }
}
