using UnityEngine;

/// <summary>
/// RevMob Banner
/// Displays an ad above all other content.
/// To display an ad call the Show() method.
/// To hide an ad call the Hide() method.
/// To release memory call the Release() method.
////////////////////////////////////////
/// Banner RevMob
/// Exibe um anúncio acima de todos os outros componentes.
/// Para exibir um anúnco chame o método Show()
/// Para ocultar um anuncio chame o método Hide()
/// Para liberar memória chame o método Release()
/// </summary>

public abstract class RevMobBanner
{
	/// <summary>
	/// Display a Banner ad.
	/// As long as you don't call Hide() or Release() the ad will stay above all other contents.
	////////////////////////////////////////
	/// Exibe um anúncio de Banner.
	/// Enquanto você não chamar o método Hide() ou Release() o anúncio ficará acima de todos os outros componentes.
	/// </summary>
	public abstract void Show();

	/// <summary>
	/// Hide a Banner ad.
	/// You can call Show() again.
	////////////////////////////////////////
	/// Oculta um anuncio de Banner.
	/// Você pode chamar o método Show() novamente.
	/// </summary>
	public abstract void Hide();

	/// <summary>
	/// The constructor that is called by subclasses.
	/// </summary>
	protected RevMobBanner() {}

	/// <summary>
	/// Call this method to release memory
	/// None of the methods of this class should be called after this point.
	////////////////////////////////////////
	/// Chame este método para liberar memória.
	/// Nenhum dos métodos desta classe deve ser chamado após este ponto.
	/// </summary>
	public virtual void Release() {
		Hide();
	}
}
