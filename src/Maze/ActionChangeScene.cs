/*
 * Switches to a configured scene, optionally first asking through a localized yes/no dialog. When
 * confirmation is on, the transition runs only if the dialog's callback reports true.
 */
using UnityEngine;
using Shell;
using Locate;

namespace Maze
{
	public class ActionChangeScene : MonoBehaviour
	{
		[Header("Properties")]
		[SerializeField] protected string m_Scene;
		[SerializeField] BoolReference m_UseConfirmDialog = new BoolReference(true);

		[Header("Dialog")]
		[SerializeField] LocalizedString m_Title = new LocalizedString("EXIT_MENU_QUESTION_TITLE");
		[SerializeField] LocalizedString m_Question = new LocalizedString("EXIT_MENU_QUESTION");
		[SerializeField] LocalizedString m_Yes = new LocalizedString("YES");
		[SerializeField] LocalizedString m_No = new LocalizedString("NO");	
		
		public virtual void ChangeScene()
		{
			// BoolReference is tested directly as a condition, so it converts implicitly to bool.
			if(!m_UseConfirmDialog)
			{
				Transition.ChangeTo(m_Scene);
				return;
			}

			// The scene change waits inside the callback, so a false answer leaves the current
			// scene in place.
			Dialog.OpenDialog((exit) =>
			{ 
				if (exit)
				{
					Transition.ChangeTo(m_Scene);
				}
			})
			.SetTitleText(m_Title.Value)
			.SetBodyText(m_Question.Value)
			.SetLeftText(m_Yes.Value)
			.SetRightText(m_No.Value);
		}
	}
}
