using UnityEngine;

/// <summary>
/// Sits on the wizard's animated model and passes the cast clip's event on to its wizard.
/// </summary>
public class WizardAnimEvents : MonoBehaviour
{
	public Wizard wizard;

	void Attack()
	{
		wizard.Attack();
	}
}
