using UnityEngine;

/// <summary>
/// RevMob Popup
/// Displays an action popup ad.
/// To display an ad call the Show() method.
/// To hide an ad call the Hide() method.
/// To release memory call the Release() method.
////////////////////////////////////////
/// Popup RevMob
/// Exibe um anuncio de popup de ação
/// Para exibir um anúncio chame o método Show()
/// Para ocultar um anuncio chame o método Hide()
/// Para liberar memória chame o método Release()
/// </summary>

public abstract class RevMobPopup 
{
	/// <summary>
	/// Displays a pop up ad.
	////////////////////////////////////////
	/// Exibe um anúncio
	/// </summary>
	public abstract void Show();
	
	/// <summary>
	/// Hides a popup ad.
	////////////////////////////////////////
	/// Oculta um anúncio popup.
	/// </summary>
	public abstract void Hide();
	
	/// <summary>
	/// The constructor that is called by subclasses.
	/// </summary>
	protected RevMobPopup() {}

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
