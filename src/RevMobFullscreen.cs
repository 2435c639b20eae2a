using UnityEngine;

/// <summary>
/// RevMob Fullscreen
/// Displays an interstitial/fullscreen ad based on the type of ad you loaded.
/// To display an ad call the Show() method.
/// To hide an ad call the Hide() method.
/// To show Rewarded Video call the ShowRewardedVideo() method.
/// To show Standard Video call the ShowVideo() method.
/// To release memory call the Release() method.
////////////////////////////////////////
/// Fullscreen RevMob
/// Exibe um anúncio interstitial/fullscreen de acordo com o tipo de anuncio carregado.
/// Para exibir um anúnco chame o método Show()
/// Para ocultar um anuncio chame o método Hide()
/// Para exibir um vídeo recompensado chame o método ShowRewardedVideo()
/// Para exibir um vídeo padrão chame o método ShowVideo()
/// Para liberar memória chame o método Release()
/// </summary>

public abstract class RevMobFullscreen
{
	/// <summary>
	/// Displays an interstitial/fullscreen ad based on type of ad loaded.
	/// To ocupply a Video Ad, always call ShowVideo() or ShowRewardedVideo() instad. Show() is not compatible with Video Ads.
	/// Video Ads can be provided instead of Interstitial during load.
	////////////////////////////////////////
	/// Exibe um anúncio interstitial/fullscreen de acordo com o tipo de anuncio carregado.
	/// Para exibir um anúncio de Vídeo, sempre utilize os métodos ShowVideo() ou ShowRewardedVideo(). Show() não é compátivel com anúncios de Vídeos.
	/// Anúncios de Vídeo podem ser fornecidos no lugar de anúncios Interstitial durante o carregamento.
	/// </summary>
	public abstract void Show();
	
	/// <summary>
	/// Hides an interstitial/fullscreen ad based on type of ad loaded.
	/// When hiding a Video Ad, please make sure your app was listening to the "didDismiss" callback before calling "hide" on the Video Ad.
	/// Hiding the video BEFORE "didDismiss" callback won't dispatch "didComplete" callback for video events.
	////////////////////////////////////////
	/// Oculta um anúncio interstitial/fullscreen de acordo com o tipo de anuncio carregado.
	/// Quando ocultar um anúncio de Vídeo, verifique se seu app estava "escutando" pelo evento "didDismiss" antes de chamar "hide"
	/// Chamar o método antes do evento "didDismiss" não iniciará o evento "didComplete" para anúncios de Video.
	/// </summary>
	public abstract void Hide();

	/// <summary>
	/// Displays a Video ad.
	/// To supply a Video Ad
	/// 	To ocupply a Video Ad, always call ShowVideo() or ShowRewardedVideo() instad. Show() is not compatible with Video Ads.
	////////////////////////////////////////
	/// Exibe um anúncio de vídeo.
	/// Para exibir um anúncio de Vídeo:
	/// 	Mais uma vez: para exibir anúncio de vídeo, utilize ShowVideo() (ou ShowRewardedVideo()). Show() não é compátivel com anúncios de vídeo.
	/// </summary>
	public abstract void ShowVideo();
	
	/// <summary> 
	/// Displays a Rewarded Video ad.
	/// To supply a Rewarded Video ad, always use ShowVideo() or ShowRewardedVideo() instead of Show()
	////////////////////////////////////////
	/// Exibe um anúncio de Vídeo com Recompensa.
	/// Sempre utilize os métodos ShowVideo() ou ShowRewardedVideo() ao invés do método Show()
	/// </summary>
	public abstract void ShowRewardedVideo();
	
	/// <summary>
	/// The constructor that is called by subclasses.
	/// </summary>
	protected RevMobFullscreen() {}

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
