/*
 * Builds a runtime description of one level from its scene hierarchy. The constructor finds the
 * field-part holder under the level root. From the holder's mesh filters it picks the left-top and
 * right-top edge pieces through Tools.FindEdgeMeshs and caches their vertex arrays. It then scans
 * every descendant by name prefix for the bottom and top markers. For playable levels it also
 * collects the ball spawn point, the coins and the flag collider. Most position getters read the
 * transforms on each access, so they follow the level when it is moved with the SetPos methods.
 * SetActive toggles the level and rewrites each coin's label from its stored Value.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QuickGolf
{
    public class Level
    {
        public enum LevelTypes
        {
            ForPlay,
            BetweenLevels
        }

        /// <summary>
        /// lvlType decides which markers are collected. BetweenLevels levels record only the top
        /// and bottom markers.
        /// </summary>
        public Level(Transform level, LevelTypes lvlType)
        {
            Type = lvlType;

            // FindChild does not search deep: it matches a direct child, or a slash-separated path
            // below the root.
            Transform fieldPartsHolder = level.FindChild(Constants._fieldPartHolder);
            if (fieldPartsHolder == null)
            {
                Debug.LogError("'FieldPartsHolder' isn't exist in level: " + level.name);
            }

            // Both edge lookups below use this one array, which covers the holder's whole subtree.
            MeshFilter[] meshFilters = fieldPartsHolder.GetComponentsInChildren<MeshFilter>();
            FieldL = Tools.FindEdgeMeshs(meshFilters, Sides.LeftTop);
            Mesh mL = FieldL.GetComponent<MeshFilter>().sharedMesh;
            if (mL == null)
            {
                Debug.LogError("meshL error: " + level.name);
            }
            // Mesh.vertices returns a copy. Later edits to the mesh are not reflected in this
            // cached array.
            MeshLVertices = mL.vertices;

            FieldR = Tools.FindEdgeMeshs(meshFilters, Sides.RightTop);
            Mesh mR = FieldR.GetComponent<MeshFilter>().sharedMesh;
            if (mR == null)
            {
                Debug.LogError("meshR error: " + level.name);
            }
            MeshRVertices = mR.vertices;

            LevelTrans = level;
            // True only when the right field piece is strictly higher than the left one. Equal
            // heights give false.
            IsLevelUp = FieldR.position.y > FieldL.position.y ? true : false;

            // Without includeInactive, this returns the root itself and only active descendants.
            // Objects that are inactive at construction time are never found.
            Transform[] children = level.GetComponentsInChildren<Transform>();
            for (int i = 0; i < children.Length; i++)
            {
                // Prefix matches overwrite earlier ones, so if several children match, the last
                // one in traversal order wins. Coins are the exception: each match is added to the
                // list.
                if (children[i].name.StartsWith("ButtomObj"))
                {
                    buttom = children[i];
                }
                else if (children[i].name.StartsWith("TopObj"))
                {
                    top = children[i];
                }

                if (Type == LevelTypes.ForPlay)
                {
                    if (children[i].name.StartsWith("BallPos"))
                    {
                        ballPos = children[i];
                    }
                    else if (children[i].name.StartsWith("Coin"))
                    {
                        coins.Add(new Coin(children[i]));
                    }
                    else if (children[i].name == "Flag")
                    {
                        BoxCollider2D bConld = children[i].GetComponent<BoxCollider2D>();
                        if (bConld != null)
                        {
                            Flag = bConld;
                        }
                    }
                }
            }
            if (buttom == null)
            {
                Debug.LogError("Buttom isn't exist in level: " + Name);
            }
            if (top == null)
            {
                Debug.LogError("Top isn't exist in level: " + Name);
            }
        }
        public Transform LevelTrans { get; private set; }

        public BoxCollider2D Flag { get; private set; }

        public bool IsLevelUp { get; private set; }

        /// <summary>
        /// Read live from the marker transform, so the value follows any repositioning of the
        /// level.
        /// </summary>
        public float ButtomY
        {
            get { return buttom.position.y; }
        }

        public float TopY
        {
            get { return top.position.y; }
        }

        /// <summary>
        /// Only set for ForPlay levels. The ball-position marker is not searched for in
        /// BetweenLevels levels.
        /// </summary>
        public Vector3 BallPos
        {
            get { return ballPos.position; }
        }

        public LevelTypes Type { get; private set; }

        public bool IsActive
        {
            get { return LevelTrans.gameObject.activeInHierarchy; }
        }

        public Vector3 GetPos
        {
            get { return LevelTrans.position; }
        }

        public List<Coin> Coins
        {
            get { return coins; }
        }

        public Transform FieldL { get; private set; }
        public Vector3[] MeshLVertices { get; private set; }

        public string Name
        {
            get { return LevelTrans.name; }
        }

        public Transform FieldR { get; private set; }
        public Vector3[] MeshRVertices { get; private set; }

        private Transform top;
        private Transform buttom;
        private Transform ballPos;
        private List<Coin> coins = new List<Coin>();

        /// <summary>
        /// Besides toggling the GameObject, this copies each coin's Value back into its label. A
        /// label changed elsewhere is brought back in line on every call.
        /// </summary>
        public void SetActive(bool value = true)
        {
            LevelTrans.gameObject.SetActive(value);
            foreach (Coin item in coins)
            {
                if (item != null)
                {
                    item.TextM.text = item.Value.ToString();
                }
            }
        }

        public void SetPos2D(Vector3 pos)
        {
            LevelTrans.SetPos2D(pos);
        }
        public void SetPos2D(float xPos, float yPos)
        {
            LevelTrans.SetPos2D(xPos, yPos);
        }
        public void SetPos3D(Vector3 pos)
        {
            LevelTrans.position = pos;
        }

        /// <summary>
        /// Wraps one coin object. The first child of the coin must carry the TextMesh that shows
        /// its value.
        /// </summary>
        public class Coin
        {
            public Coin(Transform coinTrans)
            {
                CoinTrans = coinTrans;
                // GetChild(0) needs at least one child under the coin transform.
                TextM = coinTrans.GetChild(0).GetComponent<TextMesh>();
                if (TextM == null)
                {
                    Debug.LogError("Text mesh of coin in level is null");
                }
            }

            public Transform CoinTrans
            {
                get;
                private set;
            }

            public TextMesh TextM { get; private set; }

            /// <summary>
            /// Setting Value directly leaves the label stale until SetValue or Level.SetActive
            /// writes it.
            /// </summary>
            public int Value { get; set; }

            /// <summary>
            /// Updates the label and Value together, so they agree right away.
            /// </summary>
            public void SetValue(int value)
            {
                TextM.text = string.Empty + value;
                Value = value;
            }

            public void SetActive(bool value = true)
            {
                CoinTrans.gameObject.SetActive(value);
            }
        }
    }
}
