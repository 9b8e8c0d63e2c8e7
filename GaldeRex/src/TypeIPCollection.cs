namespace QUABEREL.Config
{
    // Kinds of entries in the Collections table (IPCollection.ObjectType)
    public enum TypeIPCollection
    {
        Range = 0,
        IP = 1,
        Host = 2
    }
}
