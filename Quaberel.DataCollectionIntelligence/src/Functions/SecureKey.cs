/*
 * Holds a password with salt, key and IV byte arrays, all set to empty rather than null by the
 * constructor.
 */
namespace Quaberel.DataCollectionIntelligence.Functions;

public class SecureKey
{
    public SecureKey()
    {
        Password = "";
        Salt = [];
        Key = [];
        IV = [];
    }

    public string Password { get; set; }
    public byte[]? Salt { get; set; }
    public byte[]? Key { get; set; }
    public byte[]? IV { get; set; }
}
