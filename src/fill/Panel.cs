using System;
using System.Collections;
using System.Collections.Generic;
using Belravio;
using static Belravio.Audio;
using UnityEngine;

namespace fill
{
    /// <summary>
    /// One panel of a stage (on the prefab tagged Panel, with a BoxCollider2D and a SpriteRenderer).
    /// It grows in when created and pops when the stage is cleared; the start panel's growth ends
    /// the stage's start animation.
    /// </summary>
    public class Panel : MonoBehaviour
    {
        private static readonly float AnimationSec = 0.5f;

        /// <summary>
        /// The panel's place on the solution path; 1 is the start.
        /// </summary>
        public int OrderNum { get; set; }

        public bool IsOnPath { get; private set; }

        /// <summary>
        /// The panel that a hint showed as coming before this one, or null.
        /// </summary>
        public Panel HintFrom { get; private set; }

        private void Start()
        {
            StartCoroutine(Scale(0f, 1f, () =>
            {
                if (OrderNum == 1)
                {
                    GameController.Instance.CallbackFinishStartAnimation();
                }
            }));
        }

        public void SetStartPanel(List<Panel> path)
        {
            path.Add(this);
            SetOnPath(true);
        }

        /// <summary>
        /// The touched panel joins the path when it is next to the path's end, and cuts the path back
        /// to itself when already on it (so the hint's call on the start panel resets the path).
        /// </summary>
        public void UpdatePanel(List<Panel> path, int countPanel, bool isHint)
        {
            var index = path.IndexOf(this);
            if (index >= 0)
            {
                for (var i = index + 1; i < path.Count; i++)
                {
                    path[i].SetOnPath(false);
                }
                path.RemoveRange(index + 1, path.Count - index - 1);
                return;
            }
            var end = path[path.Count - 1].transform.localPosition;
            if (!Mathf.Approximately(Vector3.Distance(end, transform.localPosition), 1f))
            {
                return;
            }
            path.Add(this);
            SetOnPath(true);
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_color_fill);
        }

        public void ShowHint(Panel previous)
        {
            HintFrom = previous;
        }

        public void CompletePanel()
        {
            StartCoroutine(Scale(1.2f, 1f, () => GameController.Instance.CallbackFinishCompleteAnimation()));
        }

        private void SetOnPath(bool onPath)
        {
            IsOnPath = onPath;
            GetComponent<SpriteRenderer>().color = onPath ? GameController.Instance.PanelColor : Color.white;
        }

        private IEnumerator Scale(float from, float to, Action onEnd)
        {
            for (var t = 0f; t < AnimationSec; t += Time.deltaTime)
            {
                transform.localScale = Vector3.one * Mathf.Lerp(from, to, t / AnimationSec);
                yield return null;
            }
            transform.localScale = Vector3.one * to;
            onEnd();
        }
    }
}
