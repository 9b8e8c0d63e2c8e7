/*
 * Holds proxy settings as a plain mutable object: whether a proxy is used, its server and port,
 * optional domain, login and password authentication, and the HTTP 1 and user agent switches. It
 * has no logic of its own; the constructor only puts every member into a known off state.
 */
namespace QUABEREL.Agent.Classes
{
  public class ParamProxy
  {
    //------------------------------------------------------------------------------
    public bool bProxyUsed 
    { 
      get; 
      set; 
    }   
    public string sProxyServer 
    { 
      get; 
      set; 
    }    
    public int iProxyPort 
    { 
      get; 
      set; 
    }

    public bool bProxyAuth 
    { 
      get; 
      set; 
    }    
    public string sProxyDomain 
    { 
      get; 
      set; 
    }  
    public string sProxyLogin 
    { 
      get; 
      set; 
    }   
    public string sProxyPassword 
    { 
      get; 
      set; 
    }

    public bool bProxyHttp1 
    { 
      get; 
      set; 
    }
    public bool bProxyUserAgent
    {
      get;
      set;
    }
    
    //------------------------------------------------------------------------------
    public ParamProxy()
    {
      bProxyUsed       = false;
      bProxyAuth       = false;
      bProxyHttp1      = false;
      bProxyUserAgent  = false;

      sProxyServer             = string.Empty;
      // Port 0 with an empty server is the unset state; no setter checks ranges, so any int,
      // including a negative one, is accepted.
      iProxyPort               = 0;
      sProxyDomain             = string.Empty;
      sProxyLogin              = string.Empty;
      sProxyPassword           = string.Empty;  
    }
  }
}
