using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// In-game menu. Gameplay runs at a time scale of 1.2, and the pause menu drops it to 0.
/// </summary>
public class MenuHandlerGameplay : MonoBehaviour {

    private static MenuHandlerGameplay _Instance;

    /// <summary>
    /// The instance is found lazily in the open scene. It stays null if the scene has no
    /// MenuHandlerGameplay.
    /// </summary>
    public static MenuHandlerGameplay Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<MenuHandlerGameplay>();
            }
            return _Instance;
        }
    }

    public Slider totalEnergyBar;							// Base do medidor de vida
    public Text totalPointsLabel;							// Texto no medidor de vida

    public Animator overSpeedBar;							// Efeitos de partículas no medidor de vida

	public GameObject gameplayCanvas;						// Painel de jogabilidade
	public GameObject gameoverCanvas;						// Painel de game over

	public AudioClip batterySFX;		
	public AudioClip coinsSFX;
	public AudioClip lowBatterySFX;				

	public GameObject optionsMenu;							// Painel do menu de opções
	public bool optionsMenuOn;								// Valores booleanos de controle do menu de opções

	public Image soundSprite;								// Imagem do botão dos controles
	public Sprite soundsONSprite;
	public Sprite soundsOFFSprite;
	public bool soundsOn;									// Controle de som


	private void Start()
	{	
		// The scene must hold an object named "admob" that receives RequestInterstitial, or this
		// call fails.
		GameObject.Find ("admob").SendMessage("RequestInterstitial");	// Download dos anúncios
		// Resuming from the options menu restores this same 1.2, so keep the two values equal.
		Time.timeScale = 1.2f;										// Controle do tempo

		// With no saved key, the listener volume and icon keep their scene values and only the
		// flag is set.
		if(PlayerPrefs.HasKey ("PlayerVolume"))							// Verificando o estado da preferência do som
		{
			if(PlayerPrefs.GetInt("PlayerVolume") == 0)
			{															// Estado 0: sem som
				AudioListener.volume = 0;								// Controle de som
				soundSprite.sprite = soundsOFFSprite;					// Ativando o ícone dos controles no modo mudo
				soundsOn = false;										// Controle de som (0 = desligado)
			}
			else
			{															// Estado 1: com som
				AudioListener.volume = 1;								// Controle de som
				soundSprite.sprite = soundsONSprite;					// Ativando o ícone dos controles no modo com som
				soundsOn = true;										// Controle de som (1 = ligado)
			}
		}
		else
		{
			soundsOn = true;											// Controle de som
		}
	}

	public void EnableMenu (GameObject activeMenu)						// Função retangular (menu de opções)
	{
		// Passing null only hides the options panel.
		if(activeMenu == null)												// Nenhum menu ativo
		{	
			optionsMenu.SetActive(false);									// Janela das opções
			return;
		}
		optionsMenu.SetActive(false);									// Desativando o painel de opções
		
		activeMenu.SetActive(true);										// Janela do menu ativa
	}

	public void OptionsMenu()											// Chama o Menu de Opções
	{
		// An interstitial is shown on every toggle, both on opening and on closing. A new one is
		// requested straight after.
		GameObject.Find ("admob").SendMessage("ShowInterstitial");		// Mostrando um anúncio
		GameObject.Find ("admob").SendMessage("RequestInterstitial");

		AudioSource [] sounds;											//  Declarando os sons
		sounds = FindObjectsOfType<AudioSource>();

		if(!optionsMenuOn)													// Estado 0;
		{	
			EnableMenu(optionsMenu);									// Ativando o painel
			// A time scale of 0 freezes physics and scaled time while the UI buttons stay usable.
			Time.timeScale = 0;											// Pausando o jogo
			optionsMenuOn = true;										// Ativando o menu de opções

			foreach(AudioSource pauseSounds in sounds)					// Parando os sons durante a pausa
			{
				if(pauseSounds.GetComponent<Soundtracks>()==null)		// Ignorando as trilhas sonoras
				{
					pauseSounds.enabled = false;						// Desabilitando o som
				}
			}
		}
		else																// Estado 1
		{
			EnableMenu(null);											// Ativando o painel como null
			Time.timeScale = 1.2f;										// Voltando o controle do tempo								
			optionsMenu.SetActive(false);								// Desativando o painel das opções no modo null
			optionsMenuOn = false;										// Desativando o menu de opções

			// On resume, every non-soundtrack source found now is enabled, whatever its state was
			// before the pause.
			foreach(AudioSource pauseSounds in sounds)					// Continuando os sons
			{
				if(pauseSounds.GetComponent<Soundtracks>()==null)		// Ignorando as trilhas sonoras
				{	
					pauseSounds.enabled = true;						// Habilitando o som
				}
			}
		}
	}

	public void EnableSound()											// Chama o comando de ativar som
	{
		// A missing key reads as 0, so the first press with no saved key switches sound on.
		if(PlayerPrefs.GetInt("PlayerVolume") == 0)							// Estado 0
		{
			PlayerPrefs.SetInt("PlayerVolume", 1);							// Ligando o som
			AudioListener.volume = 1;
			soundSprite.sprite = soundsONSprite;							// Ativando o som com oStatus "ON"
			soundsOn = true;												// Ativando a flag do som
		}
		else																// Estado 1
		{
			PlayerPrefs.SetInt("PlayerVolume", 0);							// Desligando o som
			AudioListener.volume = 0;
			soundSprite.sprite = soundsOFFSprite;							// Ativando o som com oStatus "OFF"
			soundsOn = false;												// Desativando a flag do som
		}

	}

	public void ResetCar()												// Chama o comando de reset do carro
	{
		// This needs a SceneVehicleSpawner and an object tagged "Player". Only the transform is
		// moved, and nothing here touches velocity.
		SceneVehicleSpawner vehicleSpawner = FindObjectOfType<SceneVehicleSpawner>();				// Ponto de spawn do carro

		GameObject.FindGameObjectWithTag("Player").transform.position = vehicleSpawner.transform.position;			// Carro spawna na posição inicial
		GameObject.FindGameObjectWithTag("Player").transform.rotation = vehicleSpawner.transform.rotation;			// Carro spawna na rotação inicial
	}

	public void RestartScene()											// Reinicia o cenário
	{
		// The time scale is not reset here. Start sets it back to 1.2 after the reload.
		Application.LoadLevel(Application.loadedLevel);						// Reiniciando o level
	}

	public void MainMenu()												// Chama o comando do menu principal
	{
		// Scene index 0 must be the main menu scene.
		Application.LoadLevel(0);											// Carregando o menu principal
	}

	/// <summary>
	/// This polls once per frame until Unity Ads reports ready, then shows an ad. It waits with no
	/// limit.
	/// </summary>
	IEnumerator ShowAdWhenReady()										// Função de anúncio
	{
		while (!Advertisement.IsReady())
			yield return null;
		
		Advertisement.Show();
	}
}
