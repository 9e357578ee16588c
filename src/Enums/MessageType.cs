namespace MobileApp.Enums
{
    /// <summary>Kinds of timeline message; each has its tile on the home page's timeline panel.</summary>
    public enum MessageType
    {
        Onay,
        Belge,
        DurumDegisikligi
    }
}
