using UnityEngine;

/// <summary>
/// RevMob Link
/// Displays an ad that, when tested, will open the device default browser
/// To open the ad call the Open() method.
/// To cancel a load call the Cancel() method.
/// To release memory call the Release() method.
////////////////////////////////////////
/// Link RevMob
/// Exibe um anúncio que, quando testado abre o browser padrão
/// Para exibir o anúncio chame o método Open()
/// Para cancelar o carregamento chame o método Cancel()
/// Para liberar memória chame o método Release()
/// </summary>

public abstract class RevMobLink
{
	/// <summary>
	/// Displays an ad that, when tested, will open the device default browser.
	/// Press "Test RevMob Ads" in dashboard.revmob.com to test this method.
	////////////////////////////////////////
	/// Exibe um anúncio.
	/// Pressione "Test RevMob Ads" em dashboard.revmob.com para testar este método.
	/// </summary>
	public abstract void Open();

	/// <summary>
	/// Cancels a link being loaded
	////////////////////////////////////////
	/// Cancela o carregamento de um anúncio Link.
	/// </summary>
	public abstract void Cancel();

	/// <summary>
	/// The constructor that is called by subclasses.
	/// </summary>
	protected RevMobLink() {}

	/// <summary>
	/// Call this method to release memory
	/// None of the methods of this class should be called after this point.
	////////////////////////////////////////
	/// Chame este método para liberar memória.
	/// Nenhum dos métodos desta classe deve ser chamado após este ponto.
	/// </summary>
	public virtual void Release() {
		Cancel();
	}
}
