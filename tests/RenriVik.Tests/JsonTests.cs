/*
 * Checks that the date converters write and read datapoczatku as "yyyy-MM-dd HH:mm:ss",
 * "yyyy-MM-dd" or "HH:mm:ss", and that any other date text throws JsonException. It also checks
 * that the models accept the forms the server sends: czyprawidlowa as "True" or 0, and hardwareid
 * as a number or null.
 */
using RenriVik.Helpers.Json;
using RenriVik.Models;
using System;
using System.Text.Json;
using Xunit;

namespace RenriVik.Tests;

public class JsonTests
{
    [Fact]
    public void DatySaZapisywaneIOdczytywaneWeWlasnejPostaci()
    {
        DateTime data = new DateTime(2024, 5, 6, 7, 8, 9);
        RejestracjaAplikacjiLicencjaItem item = new RejestracjaAplikacjiLicencjaItem { datapoczatku = data };

        string json = Serializer.ItemToJson(item);
        Assert.Contains("\"datapoczatku\":\"2024-05-06 07:08:09\"", json);
        Assert.Equal(data, JsonSerializer.Deserialize<RejestracjaAplikacjiLicencjaItem>(json, DTOptions.DateTime()).datapoczatku);

        json = Serializer.ItemToJsonDate(item);
        Assert.Contains("\"datapoczatku\":\"2024-05-06\"", json);
        // The date-only form drops the time, so 2024-05-06 07:08:09 reads back as 2024-05-06
        // 00:00:00.
        Assert.Equal(data.Date, JsonSerializer.Deserialize<RejestracjaAplikacjiLicencjaItem>(json, DTOptions.Date()).datapoczatku);

        json = Serializer.ItemToJsonTime(item);
        Assert.Contains("\"datapoczatku\":\"07:08:09\"", json);
        // Only TimeOfDay is compared, because TryParseExact with a format that has no date part
        // takes the current date.
        Assert.Equal(data.TimeOfDay, JsonSerializer.Deserialize<RejestracjaAplikacjiLicencjaItem>(json, DTOptions.Time()).datapoczatku.TimeOfDay);

        // "06.05.2024" fails TryParseExact, so DateTimeConverter.Read throws JsonException.
        Assert.Throws<JsonException>(() =>
            JsonSerializer.Deserialize<RejestracjaAplikacjiLicencjaItem>("{\"datapoczatku\":\"06.05.2024\"}", DTOptions.DateTime()));
    }

    [Fact]
    public void HardwareIdICzyPrawidlowaPrzyjmujaPostacieZSerwera()
    {
        // These calls use default options, so the number 12345 becomes the text "12345" through
        // the model's own handling, and the string "True" becomes true.
        RejestracjaAplikacjiItem item = JsonSerializer.Deserialize<RejestracjaAplikacjiItem>("{\"czyprawidlowa\":\"True\",\"hardwareid\":12345}");
        Assert.True(item.czyprawidlowa);
        Assert.Equal("12345", item.hardwareid);

        item = JsonSerializer.Deserialize<RejestracjaAplikacjiItem>("{\"czyprawidlowa\":0,\"hardwareid\":null}");
        Assert.False(item.czyprawidlowa);
        Assert.Null(item.hardwareid);

        item.czyprawidlowa = true;
        item.hardwareid = "ABC";
        string json = Serializer.ItemToJson(item);
        // A true czyprawidlowa is written as the number 1, not as a JSON boolean.
        Assert.Contains("\"czyprawidlowa\":1", json);
        Assert.Contains("\"hardwareid\":\"ABC\"", json);

        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<RejestracjaAplikacjiItem>("{\"czyprawidlowa\":\"tak\"}"));
        // The object token reaches StringConverter.Read, which only accepts a string or a number
        // and otherwise throws.
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<RejestracjaAplikacjiItem>("{\"hardwareid\":{}}"));
    }
}
