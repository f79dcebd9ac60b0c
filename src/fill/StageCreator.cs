using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace fill
{
    /// <summary>
    /// Builds a stage's panels from Resources/Stages/{name}_{level}_{number}: rows of numbers, each
    /// the panel's place on the solution path (1 = start), 0 where there is no panel. Panels stand
    /// one unit apart, centred on the parent.
    /// </summary>
    public class StageCreator
    {
        private readonly List<Panel> panels = new List<Panel>();
        private string stageName;
        private int stageLevel;
        private int stageNumber;
        private Transform parent;
        private GameObject prefab;

        public int CountPanel { get { return panels.Count; } }

        public Panel StartPanel { get; private set; }

        /// <summary>
        /// The stage's rows of path orders, 0 where there is no panel.
        /// </summary>
        public int[,] MatrixPanel { get; private set; }

        /// <summary>
        /// Destroys the previous stage's panels.
        /// </summary>
        public void Clear()
        {
            foreach (var panel in panels)
            {
                Object.Destroy(panel.gameObject);
            }
            panels.Clear();
        }

        public StageCreator SetStageName(string name)
        {
            stageName = name;
            return this;
        }

        public StageCreator SetStageLevel(int level)
        {
            stageLevel = level;
            return this;
        }

        public StageCreator SetStageNumber(int number)
        {
            stageNumber = number;
            return this;
        }

        public StageCreator SetParent(Transform transform)
        {
            parent = transform;
            return this;
        }

        public StageCreator SetPrefab(GameObject panelPrefab)
        {
            prefab = panelPrefab;
            return this;
        }

        public void Create()
        {
            var path = string.Format("Stages/{0}_{1}_{2}", stageName, stageLevel, stageNumber);
            var rows = Resources.Load<TextAsset>(path).text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            var height = rows.Length;
            var width = rows[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length;
            MatrixPanel = new int[height, width];
            for (var y = 0; y < height; y++)
            {
                var cells = rows[y].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                for (var x = 0; x < width; x++)
                {
                    var order = int.Parse(cells[x]);
                    MatrixPanel[y, x] = order;
                    if (order == 0)
                    {
                        continue;
                    }
                    var panel = Object.Instantiate(prefab, parent).GetComponent<Panel>();
                    panel.transform.localPosition = new Vector3(x - (width - 1) / 2f, (height - 1) / 2f - y, 0f);
                    panel.OrderNum = order;
                    panels.Add(panel);
                    if (order == 1)
                    {
                        StartPanel = panel;
                    }
                }
            }
        }
    }
}
