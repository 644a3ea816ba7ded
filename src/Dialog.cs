using System;
using TMPro;
using UnityEngine;

/// <summary>
/// A question with two buttons: the left one answers true, the right one false, and either closes
/// the dialog.
/// </summary>
public class Dialog : MonoBehaviour
{
	[SerializeField] TMP_Text m_Title;
	[SerializeField] TMP_Text m_Body;
	[SerializeField] TMP_Text m_Left;
	[SerializeField] TMP_Text m_Right;
	Action<bool> m_OnAnswer;

	/// <summary>
	/// Opens the dialog's view: a text for its title, its body and each button, in that order.
	/// </summary>
	public static Dialog OpenDialog(Action<bool> onAnswer)
	{
		var dialog = new GameObject("Dialog").AddComponent<Dialog>();
		dialog.m_Title = dialog.AddText("Title");
		dialog.m_Body = dialog.AddText("Body");
		dialog.m_Left = dialog.AddText("Left");
		dialog.m_Right = dialog.AddText("Right");
		dialog.m_OnAnswer = onAnswer;
		return dialog;
	}

	TMP_Text AddText(string name)
	{
		var text = new GameObject(name).AddComponent<TMP_Text>();
		text.transform.SetParent(transform, false);
		return text;
	}

	public Dialog SetTitleText(string text)
	{
		m_Title.text = text;
		return this;
	}

	public Dialog SetBodyText(string text)
	{
		m_Body.text = text;
		return this;
	}

	public Dialog SetLeftText(string text)
	{
		m_Left.text = text;
		return this;
	}

	public Dialog SetRightText(string text)
	{
		m_Right.text = text;
		return this;
	}

	/// <summary>
	/// The left button's handler.
	/// </summary>
	public void Left()
	{
		Answer(true);
	}

	/// <summary>
	/// The right button's handler.
	/// </summary>
	public void Right()
	{
		Answer(false);
	}

	void Answer(bool answer)
	{
		Destroy(gameObject);
		m_OnAnswer(answer);
	}
}
