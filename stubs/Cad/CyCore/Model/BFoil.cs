// Stands in for the host's foil (the drawing layer of a story that holds its objects) and the scopes objects are searched in.
using System;
using Cad.CyAEC.Model;

namespace Cad.CyCore
{
    [Serializable]
    public class BFoil
    {
        public BFoil(BStory story) { Story = story; }

        public BStory Story { get; }

        // Set when objects on the foil changed and its drawing must be made again.
        public bool Modified { get; set; }
    }

    public enum ObjectSearchScope { All, Global, Building, CurrentFoil, LongDistRoom, RoomNotResolveObjects }
}
