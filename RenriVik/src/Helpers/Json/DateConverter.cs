namespace RenriVik.Helpers.Json
{
    /// <summary>
    /// Konwertuję datę w formacie yyyy-MM-dd
    /// </summary>
    public class DateConverter : DateTimeConverter
    {
        protected override string Format => "yyyy-MM-dd";
    }
}
