// Stand-in for the BlowFish cipher class (not available here). The project's rule is to decode none of the
// hidden level files and to write no working decoder, so Decrypt_CBC refuses.
using System;

public class BlowFish
{
    public BlowFish(byte[] cipherKey) { }

    public byte[] IV { get; set; }

    public byte[] Decrypt_CBC(byte[] ct)
    {
        throw new NotSupportedException("BlowFish stand-in: level files are not decoded here");
    }
}
