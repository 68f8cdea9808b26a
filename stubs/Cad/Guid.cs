// Stands in for the host's object GUID (namespace Cad, so program code naming Guid gets it): a System.Guid whose Hash identifies the object.
using System;

namespace Cad
{
    [Serializable]
    public struct Guid : IEquatable<Guid>
    {
        private readonly System.Guid value;

        public Guid(System.Guid value) { this.value = value; }
        public Guid(string text) { value = new System.Guid(text); }

        public static readonly Guid Empty = new Guid(System.Guid.Empty);
        public static Guid NewGuid() => new Guid(System.Guid.NewGuid());

        // The identifying value; two guids name the same object when their hashes are equal.
        public System.Guid Hash => value;

        public static bool operator ==(Guid a, Guid b) => a.value == b.value;
        public static bool operator !=(Guid a, Guid b) => a.value != b.value;
        public bool Equals(Guid other) => value == other.value;
        public override bool Equals(object obj) => obj is Guid g && g.value == value || obj is System.Guid h && h == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString("B");
    }
}
