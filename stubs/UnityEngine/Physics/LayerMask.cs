// Stand-in for UnityEngine's LayerMask: a bit mask of layers, with the layer name table of a Unity project
// (built-in layers, then the game's layers from 8).
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_names = new string[32];

        static LayerMask()
        {
            s_names[0] = "Default"; s_names[1] = "TransparentFX"; s_names[2] = "Ignore Raycast";
            s_names[4] = "Water"; s_names[5] = "UI";
            // Names are fixed here, where Unity reads them from the project's layer settings; a
            // layer not listed gives -1.
            string[] game = { "Player", "Enemy", "Wall", "Bullet", "EnemyBullet", "Interactive", "Destructable" };
            for (int i = 0; i < game.Length; i++) s_names[8 + i] = game[i];
        }

        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (s_names[i] != null && s_names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
