namespace Quaberel.DataCollectionIntelligence.Functions
{
    public enum TypeTrace
    {
        Debug = 0,   
        Information = 1, 
        Warning = 2, 
        Error = 3, 
        Exception = 4,
    }
}
