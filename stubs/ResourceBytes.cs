// Stand-in for the project's hidden resources, which the owner withholds. The cursor that
// PlayerPage shows over idle video is missing art, so this gives a blank, fully transparent
// 32x32 cursor (stubs/blank.cur, embedded in the assembly) in its place.
using System.IO;

public static class ResourceBytes
{
    public static byte[] ik
    {
        get
        {
            using (var stream = typeof(ResourceBytes).Assembly.GetManifestResourceStream("blank.cur"))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
