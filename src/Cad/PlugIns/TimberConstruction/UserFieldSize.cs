/*
 * Serializable pairing of a fixed index with a length that can change.
 */
using NineRays.Obfuscator;
using System;

namespace Cad.PlugIns.TimberConstruction
{
    [Serializable]
    [NotObfuscate]
    class UserFieldSize
    {
        internal UserFieldSize(int inIndex, double inLength)
        {
            Index = inIndex;
            Length = inLength;
        }

        /// <summary>
        /// Index is set only by the constructor; Length can be reassigned later.
        /// </summary>
        internal int Index { get; }
        internal double Length { get; set; }
    }
}
