using System;
using BelravioLegacy;

namespace fill
{
    /// <summary>
    /// The stage being played and the main scene's page, kept across scenes.
    /// </summary>
    public class GameManager : Singleton<GameManager>
    {
        public event Action OnPlayStageNumberUpdate;

        public StageMode PlayStageMode { get; set; }

        /// <summary>
        /// 1 to 5.
        /// </summary>
        public int PlayStageLevel { get; set; } = 1;

        private int playStageNumber = 1;

        /// <summary>
        /// 1 to 100; a change raises OnPlayStageNumberUpdate.
        /// </summary>
        public int PlayStageNumber
        {
            get { return playStageNumber; }
            set
            {
                if (playStageNumber == value)
                {
                    return;
                }
                playStageNumber = value;
                if (OnPlayStageNumberUpdate != null)
                {
                    OnPlayStageNumberUpdate();
                }
            }
        }

        public int MainPageIndex { get; set; }

        protected override void Setup()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Every fifth stage (5, 10, ..., 100) gives one bonus hint on its first clear.
        /// </summary>
        public bool IsHintStage()
        {
            return PlayStageNumber % 5 == 0;
        }
    }
}
