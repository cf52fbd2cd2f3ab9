using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Main menu. Coins, sound, car and scene choices are kept in PlayerPrefs.
/// </summary>
public class MenuHandlerMainMenu : MonoBehaviour {

	private static MenuHandlerMainMenu _Instance;

	public static MenuHandlerMainMenu Instance
	{
		get{
			if(_Instance == null)
			{
				_Instance = FindObjectOfType<MenuHandlerMainMenu>();
			}
			return _Instance;
		}
	}	

	/// <summary>
	/// This reads PlayerPrefs on every access. A missing key gives 0.
	/// </summary>
	public int playerCoins															// Valor do contador positivo de $
	{
		get{
			return PlayerPrefs.GetInt ("PlayerCoins");
		}
	}

	public Text coinsLabel;															// Mostrar o valor do contador positivo de $

	public GameObject backgroundMenu;												// Painel (menu de fundo)
	public GameObject entranceMenu;													// Painel (menu de entrada)
	public GameObject optionsMenu;													// Painel (menu de opções)
	public GameObject graphicsMenu;													// Painel (menu de gráficos)
	public bool optionsMenuOn, graphicsMenuOn;										// Valores booleanos de controle dos menus

	public GameObject gameTypeMenu;													// Painel (menu dos tipos de jogos)
	public GameObject selectVehicleMenu;											// Painel (menu para seleção de carros)
	public GameObject showroom;														// Objeto (showroom de veículos)
	public bool showroomMenuOn;														// Menu do showroom 

	public GameObject freeRideStagesMenu;											// Painel (menu de escolha de cenário para o modo Free Ride)
    public GameObject parkingStagesMenu;											// Painel (menu de escolha de cenário para o modo Parking to Hell)

	public GameObject getCoinsMenu;													// Painel (menu de compra de $)

	public GameObject loadingMenu;													// Painel (menu de carregamento)

	public bool soundsOn;															// Controle de som	
	public Image soundSprite;														// Imagem do botão dos controles
	public Sprite soundsOFFSprite;													// Caso som esteja desativado
	public Sprite soundsONSprite;													// Caso som esteja ativado
	public AudioSource musicSource;

	private void Start()															// Ao iniciar jogo
	{	
        // Quality is forced to the highest preset each time the menu loads, so a lower choice
        // lasts only until the next return here.
        HighGraphics();																// Chama o método de gráficos
		GameObject.Find ("admob").SendMessage("RequestInterstitial");				// Chama o download do admob
		// Gameplay leaves the time scale at 1.2, or at 0 when left from the pause menu, so it is
		// put back to 1 here.
		Time.timeScale = 1;															// Controle do tempo
		Application.targetFrameRate = 50;											// Setando FPS em 50

		if(!PlayerPrefs.HasKey("PlayerCoins"))										// Verificando se a chave de reconhecimento dos $ foi criada - PlayerCoins nesse caso.
		{
			PlayerPrefs.SetInt("PlayerCoins", 0);									// Caso não tenha, ela será criada com valor 0.
		}

		// On first run, the listener volume and sound icon keep their scene values.
		if(!PlayerPrefs.HasKey ("PlayerVolume"))										// Verificando se a chave de reconhecimento  PlayerVolume foi criada em sua primeira execução
		{
			PlayerPrefs.SetInt("PlayerVolume", 1);										// Como padrão, o som é Ligado
			soundsOn = true;															// Ativando o som
		}
		else
		{
			if(PlayerPrefs.GetInt("PlayerVolume") == 0)									// Caso exista: Estado 0
			{
				AudioListener.volume = 0;												// Controle de som
				soundSprite.sprite = soundsOFFSprite;									// Ativando o ícone de som caso a pessoa desligue o som (mudo)
				soundsOn = false;														// Desativa o som do jogo
			}
			else																	    // Caso exista: Estado 1
			{
				AudioListener.volume = 1;												// Controle de som
				soundSprite.sprite = soundsONSprite;									// Ativando o ícone de som caso a pessoa ative o som
				soundsOn = true;														// Ativa o som do jogo
			}
		}

		entranceMenu.SetActive(true);												    // Painel da entrada do menu
	}
	void Update()																	// Atualiza o jogo
	{
		DisplayingGUI ();															// Chama o método que exibe os gráficos na entrada do jogo
	}

    public void addOnPlayButton ()												    // Mostra o anúncio quando o jogador pressiona iniciar jogo 
	{	
		GameObject.Find ("admob").SendMessage("ShowInterstitial");						// Solicitando e mostrando anúncios
		GameObject.Find ("admob").SendMessage("RequestInterstitial");	
	}

	/// <summary>
	/// activeMenu must not be null. Background and showroom are left as they are. The options and
	/// graphics flags are cleared with their panels, so the next toggle opens them.
	/// </summary>
	public void EnableMenu (GameObject activeMenu)								// Função retangular (menus de seleção...)
	{	
		entranceMenu.SetActive(false);												// Janela de entrada
		optionsMenu.SetActive(false);												// Janela de opções
		graphicsMenu.SetActive(false);												// Janela de gráficos
		optionsMenuOn = graphicsMenuOn = false;										// Janelas ocultas, flags limpas
		gameTypeMenu.SetActive(false);												// Janela de tipos de jogos
		selectVehicleMenu.SetActive(false);											// Janela para escolha de veículos
		freeRideStagesMenu.SetActive(false);										// Janela de seleção dos cenários do modo FreeRide
		parkingStagesMenu.SetActive(false);											// Janela de seleção dos cenários do modo Parking to Hell
		getCoinsMenu.SetActive(false);												// Janela de compra do $
		loadingMenu.SetActive(false);												// Janela de carregamento

		activeMenu.SetActive(true);													// Janela ativa
	}

	public void OptionsMenu()													// Método de opções
	{	
		// Options and graphics panels are exclusive: opening one closes the other and clears its
		// flag.
		if(!optionsMenuOn)
		{
			optionsMenu.SetActive(true);											// Mostra a tela de opções
			optionsMenuOn = true;
			graphicsMenu.SetActive(false);											// Oculta a tela de gráficos
			graphicsMenuOn = false;
		}
		else
		{
			optionsMenu.SetActive(false);											// Oculta a tela de opções
			optionsMenuOn = false;
		}
	}

	public void GraphicsMenu()													// Método que chama a tela de gráficos
	{
		if(!graphicsMenuOn)
		{
			graphicsMenu.SetActive(true);											// Mostra a tela de gráficos
			graphicsMenuOn = true;
			optionsMenu.SetActive(false);											// Oculta a tela de opções
			optionsMenuOn = false;
		}
		else
		{
			graphicsMenu.SetActive(false);											// Oculta a tela de gráficos
			graphicsMenuOn = false;
		}
	}

	public void EnableSound()													// Método para ativar som no menu de opções
	{
		if(PlayerPrefs.GetInt("PlayerVolume") == 0)									// Estado 0
		{
			PlayerPrefs.SetInt("PlayerVolume", 1);									// Ligando o som
			AudioListener.volume = 1;												// Controla o volume de som
			soundSprite.sprite = soundsONSprite;									// Ativando o ícone do som caso a pessoa ative o som
			soundsOn = true;														// Controla o comando para ativar o som
		}
		else																		// Estado 1
		{
			PlayerPrefs.SetInt("PlayerVolume", 0);									// Desligando o som
			AudioListener.volume = 0;												// Controla o volume de som
			soundSprite.sprite = soundsOFFSprite;									// Ativando o ícone do som caso a pessoa desative o som
			soundsOn = false;														// Controla o comando para desativar o som
		}
		
	}

	public void EnableBackground()												// Ativa o fundo do menu
	{
		backgroundMenu.SetActive(true);
	}

	public void DisableBackground()												// Desativa o fundo do menu
	{
		backgroundMenu.SetActive(false);
	}

	public void ShowroomMenu()													// Ativa o Showroom de veículos
	{
		if(showroomMenuOn == false)													// Estado 0
		{
			// The showroom is activated before the car is spawned into it.
			showroom.SetActive(true);												// Chama o Showroom
			showroomMenuOn = true;													// Ativa o Showroom
			Showroom.Instance.SpawnCar();											// Spawna o carro no menu de seleção de veículos no showroom
		}
		else																		// Estado 1
		{
			showroom.SetActive(false);												// Desativa o Showroom
			showroomMenuOn = false;
		}
	}

	public void SelectCar(int carIndex)											// Método de seleção de carros
	{
		// The index is stored as given, with no range check here.
		PlayerPrefs.SetInt ("CarIndex", carIndex);									// Salva a chave do carro selecionado
	}

	/// <summary>
	/// The value is a scene name, which StartScene loads by name.
	/// </summary>
	public void SelectScene(string selectedLevelName)							// Método de seleção de cenários
	{
		PlayerPrefs.SetString ("SceneIndex", selectedLevelName);						// Salva a chave do cenário selecionado
	}

	public void StartScene()													// Método que inicia os cenários
	{
		// SelectScene must have stored a name first. The scene must be in the build settings.
		string levelName = PlayerPrefs.GetString("SceneIndex");						// Pega a chave do nome do nível do cenário selecionado
		Application.LoadLevel(levelName);									// Carrega o cenário escolhido

	}

	public void DisplayingGUI()													// Método da GUI
	{	
		// Text is assigned only when it changes, so the label is not rebuilt every frame.
		if(coinsLabel.text != playerCoins.ToString())								// Caso o valor exibido esteja desatualizado
		{
			coinsLabel.text = playerCoins.ToString();								// Exibe os valores monetários
		}
	}

    /// <summary>
    /// 0, 3 and 5 are positions in the project's quality list, and they must exist there.
    /// </summary>
    public void LowGraphics()
    {
        QualitySettings.SetQualityLevel(0);                                           // Qualidade dos gráficos baixa
    }

    public void MedGraphics()
    {
        QualitySettings.SetQualityLevel(3);                                           // Qualidade dos gráficos média
    }

    public void HighGraphics()
    {
        QualitySettings.SetQualityLevel(5);                                             // Qualidade dos gráficos alta
    }

	public void EarnVirtualItem (bool successful)								// Ganhar $
	{
		// Each completed ad adds 1500, for example 200 becomes 1700.
		if(successful)															// Caso o jogador assista ao anúncio
		{
			PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);				// Ganhará 1500 de $
		}
	}

	public void Exit()															// Opção "Sair"
	{
		// Application.Quit has no effect in the editor.
		Application.Quit ();												
	}

	IEnumerator ShowAdWhenReady ()										// Função de anúncio
	{
		// This polls once per frame until an ad is ready, then shows it. It waits with no limit.
		while(!Advertisement.IsReady()) { yield return null; }
		Advertisement.Show();
	}
}
