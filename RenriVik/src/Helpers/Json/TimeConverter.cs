namespace RenriVik.Helpers.Json
{
    /// <summary>
    /// Konwertuję czas w formacie HH:mm:ss
    /// </summary>
    public class TimeConverter : DateTimeConverter
    {
        protected override string Format => "HH:mm:ss";
    }
}
