// Stands in for EZData's NguiRootContext: holds the context for the bindings beneath it.
using UnityEngine;
using EZData;

public class NguiRootContext : MonoBehaviour
{
	private Context m_context;

	internal Context Context
	{
		get { return m_context; }
	}

	/// <summary>
	/// Binds every binding whose nearest root is this one (inactive ones too) to the new context.
	/// </summary>
	public void SetContext(Context context)
	{
		m_context = context;
		foreach (NguiBaseBinding binding in GetComponentsInChildren<NguiBaseBinding>(true))
		{
			if (binding.FindRoot() == this)
				binding.Bind(context);
		}
	}
}
