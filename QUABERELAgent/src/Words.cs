/*
 * Names the user-facing texts of the setup and configuration screens: start and error messages,
 * labels, buttons, proxy fields, service status lines and activation results.
 */
namespace QUABEREL
{
  /// <summary>
  /// Declared without an access modifier, so the enum is internal and can be used only inside this
  /// assembly.
  /// </summary>
  enum Words
  {
    /// <summary>
    /// StartMessage is pinned to 0 and each later member takes the previous value plus one, so
    /// inserting, removing or reordering members shifts the number of every member after it, which
    /// matters wherever these numeric values are stored or used as indexes.
    /// </summary>
    StartMessage = 0,
    CreateDatabaseFiles,

    InstallService,
    UnInstallService,
    StartService,
    StopService,
    WaitQuaberelManager,
    CheckServerNameHttp,
    CheckServerNameHttps,
    LabelQuaberelUrl,

    LabelPukCode,
    LabelWarningHttps,
    LabelWarningCommunication,
    ButtonActivate,
    ButtonCheck,        
    EULATitle,
    ButtonAccept,
    ButtonCancel,
    ErrorLoadingEula, 
    LabelNoPukCode,

    LabelError,

    ButtonProxy, 
    FormProxyTitle,     
    ButtonSave,     
    CheckProxyHttp1, 
    CheckProxyUsed, 
    LabelProxyServerName, 
    LabelProxyServerPort, 
    CheckProxyUserAgent,
    CheckProxyAuthentication,
    GroupBoxProxyAuth,    
    LabelProxyDomain,     
    LabelProxyLogin, 
    LabelProxyPassword,

    LabelServiceStatus1, 
    LabelServiceStatus2, 
    LabelServiceStatus3,

    LabelParameterUrl,
    LabelParameterProtocol,
    LabelParameterPuk,
    LabelParameterDefault,

    TextProxyServerName,
    TextProxyServerPort,
    TextProxyDomain,
    TextProxyLogin,
    TextProxyPassword,

    QuestionNotValidated,
    ActivationInProgress,

    ButtonClose,
    LabelMessageSuccess,
    LabelMessageRunAgent,
    LabelMessageActivate,
    LabelInvalidPukLength,
    OK,
    LabelAgentNotRegistered,
    LabelAgentConnectError,
    LabelInvalidPukCode,
    LabelAlreadyRegistered,
    LabelInvalidOther,
    Retour,
    Quitter,
    LabelMessageOpenAgent,
    ButtonExit,
    StopSetup,
    MessageRetour ,
    NoProxyServerDetected,
    HelpUserAgent,
    Service, 
    RefreshService,
    Communication,
    RefreshCommunication,
    OpenProxySettings,
    HelpPukCode,
    FIPSMessage,
    FIPSTitle,
    ServiceHealthcheckFailedMessage,
    PleaseLaunchAgainWithAdminRightsMessage,
  };
}
