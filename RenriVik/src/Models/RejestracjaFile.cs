/*
 * Holds the three settings read from config.json. OdczytajZPliku applies them only when idcadtype
 * is non-zero.
 */
using System;

namespace RenriVik.Models;

public class RejestracjaFile
{
    public Guid idaplikacji { get; set; }
    public int idcadtype { get; set; }
    public int aplversion { get; set; }
}
