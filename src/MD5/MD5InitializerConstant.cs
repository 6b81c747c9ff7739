/*
 * Holds the four 32-bit words that seed the MD5 hash state.
 */
using UnityEngine;

namespace MD5
{
    public enum MD5InitializerConstant : uint 
    {
        A = 0x67452301,
        B = 0xEFCDAB89,
        C = 0x98BADCFE,
        D = 0x10325476
    }
}
