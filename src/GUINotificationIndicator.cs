/*
 * Shows a count badge while the assigned count is positive and hides the whole object otherwise.
 */
using UnityEngine;


public class GUINotificationIndicator : MonoBehaviour
{
	public UILabel label;

	/// <summary>
	/// Starting at int.MinValue lets the first assignment of 0 or any real count still apply.
	/// </summary>
	private int m_count = int.MinValue;

	
	public int Count
	{
		get { return m_count; }
		set
		{
			if (m_count != value) {
				m_count = value;

				if (m_count > 0) {
					label.text = m_count.ToString("N0");
					gameObject.SetActive(true);
				}
				else gameObject.SetActive(false);
			}
		}
	}
	
}
