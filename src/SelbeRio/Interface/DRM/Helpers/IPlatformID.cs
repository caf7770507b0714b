using System;
using UnityEngine;

namespace SelbeRio.Interface.DRM.Helpers
{

    /// <summary>
    /// NONE is 0, the default for an unset field of this type.
    /// </summary>
    public enum CodeAuthType
    {
        NONE,
        HW_ID,
        G_ID,
        A_ID
    }

    /// <summary>
    /// Clasa ce returneaza un ID valid sau null in cazul in care platforma
    /// nu detine un ID valid.
    /// Scop: HID, N-ADX ID, G+ ID, etc
    /// <para>Statica, in principiu singleton dar pe timpul rulari vorbim de ordine de grader kiloBytes; no sweat</para>
    /// </summary>
    public interface IPlatformID
    {
        /// <summary>
        /// May return null when the platform has no valid ID, so check before use.
        /// </summary>
        String getID();
        CodeAuthType getAuthType();
    }
}
