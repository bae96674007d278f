// The start's placeholder level prefabs, put under Resources "Levels" and "BtwLevels" as the game's asset folders hold them.
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Every play level has one tee-to-hole layout: 12 wide, ground from the tee to just before
    /// the hole, the flag's trigger reaching under the ground, 3 deep. Fillers are 6 wide and climb
    /// or fall half a unit; their bottom sits 3.25 under their right end, so LevelsManager only
    /// takes one that leaves the next play level above the camera's lower edge.
    /// </summary>
    static class Levels
    {
        const float depth = 3f;

        /// <summary> Adds the prefabs and returns the tutorial level. </summary>
        public static Transform Add()
        {
            Mesh edge = new Mesh { vertices = new Vector3[2] };
            Transform tutorial = null;
            for (int i = 0; i < 8; i++)
            {
                Transform level = Piece(i == 0 ? "LevelTutorial" : "Level" + i, edge, 12, 0, -depth, 4);
                Collider<BoxCollider2D>("Ground", level, -1, -0.25f).size = new Vector2(8, 0.5f);
                Scene.Child("BallPos", level, -4, 0.5f);
                for (int c = 0; c < 3; c++)
                {
                    Transform coin = Collider<CircleCollider2D>("Coin" + c, level, -1.5f + 1.5f * c, 2.5f).transform;
                    coin.GetComponent<CircleCollider2D>().radius = 0.3f;
                    Scene.Child("Value", coin, 0, 0).gameObject.AddComponent<TextMesh>();
                }
                BoxCollider2D flag = Collider<BoxCollider2D>("Flag", level, 4, -0.5f);
                flag.size = new Vector2(1, 4);
                Resources.AddPrefab("Levels/" + level.name, level.gameObject);
                if (i == 0) tutorial = level;
            }
            for (int i = 0; i < 12; i++)
            {
                float rise = i % 2 == 0 ? 0.5f : -0.5f;
                Resources.AddPrefab("BtwLevels/Filler" + i, Piece("Filler" + i, edge, 6, rise, rise - depth - 0.25f, Mathf.Abs(rise) + 1).gameObject);
            }
            return tutorial;
        }

        static Transform Piece(string name, Mesh edge, float width, float rise, float bottom, float top)
        {
            Transform piece = new GameObject(name).transform;
            Transform parts = Scene.Child("FieldPartsHolder", piece, 0, 0);
            Scene.Child("FieldL", parts, -width / 2, 0).gameObject.AddComponent<MeshFilter>().sharedMesh = edge;
            Scene.Child("FieldR", parts, width / 2, rise).gameObject.AddComponent<MeshFilter>().sharedMesh = edge;
            Scene.Child("ButtomObj", piece, 0, bottom);
            Scene.Child("TopObj", piece, 0, top);
            return piece;
        }

        static T Collider<T>(string name, Transform parent, float x, float y) where T : Collider2D
        {
            T collider = Scene.Child(name, parent, x, y).gameObject.AddComponent<T>();
            collider.isTrigger = name != "Ground";
            return collider;
        }
    }
}
