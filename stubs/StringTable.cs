// Stand-in for the project's own string table, which the owner withholds from this
// repository. Nothing is decoded here: each call gives back the id's decimal digits, so the
// code runs but shows the ids where the real texts, resource names and keys would stand.
using System.Globalization;

public static class StringTable
{
    public static string afk(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
