using UnityEngine;
using CALVEFEN;

/// <summary>
/// Base of the menu screens. ViewModel (main menu) or ViewModelInGame (in a level) finds every page
/// under its UI root and initializes it; a page is then shown with the page to go back to, and
/// Back hides it and shows that page again.
/// </summary>
public class MenuPage : MonoBehaviour
{
	protected ViewModel m_viewModel;

	/// <summary>
	/// The page Back returns to: the one given to Show, or DefaultLastPage when Show got null.
	/// </summary>
	protected MenuPage LastPage
	{
		get;
		private set;
	}

	protected MenuPage DefaultLastPage
	{
		get;
		set;
	}

	public bool IsShow
	{
		get;
		private set;
	}

	protected PlayerProfile Profile
	{
		get { return GameApp.Instance.Profile; }
	}

	protected void Start()
	{
	}

	public virtual void Initialize(ViewModel viewModel)
	{
		m_viewModel = viewModel;
	}

	/// <summary>
	/// In a level there is no ViewModel; pages used there override this.
	/// </summary>
	public virtual void Initialize(ViewModelInGame viewModel)
	{
	}

	public void Show(MenuPage lastPage)
	{
		LastPage = lastPage != null ? lastPage : DefaultLastPage;
		IsShow = true;
		OnShow(true);
	}

	public void Hide()
	{
		IsShow = false;
		OnShow(false);
	}

	public void Back()
	{
		Hide();
		if (LastPage != null)
		{
			LastPage.Show(null);
		}
	}

	/// <summary>
	/// Pages show or hide their panels here.
	/// </summary>
	protected virtual void OnShow(bool show)
	{
	}

	protected void OnDestroy()
	{
		IsShow = false;
	}
}
