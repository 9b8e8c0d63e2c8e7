namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP.Alerts.Dune
{
    /// <summary>
    /// Converter of the alerts of HP devices of the Dune platform (their web API). The supplies
    /// path that uses HpDuneSetter reads no alerts, so it holds no conversion.
    /// </summary>
    public class HpDuneAlertsConverter
    {
    }
}
