/*
 * Game-over menu for single-player modes. When stacked, it fills in the player's ranking position,
 * completion money, crash money and XP from the game mode, then lists ranking names. Update keeps
 * adding names as new rankings appear. The next button opens the mission select menu.
 */
using System.Collections.Generic;
using AwesomeEngine.Gui.Components;
using OpenCity.Gameplay;
using OpenCity.Gameplay.GameModes.Derby;
using UnityEngine;

namespace OpenCity.Gui.Menus
{
    /// <summary>
    /// General GameOverMenu for all single-player games.
    /// Displays information about how well a player did.
    /// </summary>
    public class GeneralGameOverMenu : GameOverMenu
    {
        #region Internal references
        public TextMesh TextPosition;
        public TextMesh TextRankMoney;
        public TextMesh TextCrashMoney;
        public TextMesh TextXPGained;
        public Button ButtonRestart;
        public Button ButtonHome;
        public Button ButtonNext;

        public GuiComponent RankingsRoot;
        public TextMesh RankingsEntryTemplate;
        #endregion

        private List<TextMesh> rankingEntries = new List<TextMesh>();

        protected override void Awake()
        {
            base.Awake();

            ButtonRestart.OnClicked += OnButtonRestartClicked;
            ButtonHome.OnClicked += OnButtonHomeClicked;
            ButtonNext.OnClicked += OnButtonNextClicked;
        }

        public override void OnStacked()
        {
            base.OnStacked();

            var rewards = gameMode.Rewards;
            // The position comes from looking up the player car in the game mode's rankings.
            TextPosition.text = gameMode.FindPositionInRankings(gameMode.PlayerCar).ToString();
            TextRankMoney.text = rewards.CompletionMoney.ToString();
            TextCrashMoney.text = rewards.CrashMoney.ToString();
            TextXPGained.text = rewards.XPGained.ToString();
            UpdateRankings();
        }

        void Update()
        {
            UpdateRankings();
        }

        private void UpdateRankings()
        {
            var rankings = gameMode.Rankings;
            // Only rankings beyond the entries already shown are added; existing entries are never
            // renamed or removed. With 5 rankings and 3 entries, rankings 3 and 4 get entries.
            // When the counts match, each frame returns at once.
            var missingEntriesCount = rankings.Count - rankingEntries.Count;

            // Create as many ranking entries as needed.
            if (missingEntriesCount <= 0) return;

            var firstMissingIndex = rankings.Count - missingEntriesCount;
            for (int i = firstMissingIndex; i < firstMissingIndex + missingEntriesCount; i++)
            {
                var ranking = rankings[i];
                AddRanking(ranking.name);
            }
        }

        [ContextMenu("Developer test rankings")]
        private void DeveloperTestRankings()
        {
            var rankings = new List<string>
            {
                "Yolo McSwaggerton",
                "M.D. Mantis Toboggan",
                "Rickety Cricket",
                "Giant Dad",
                "Obobobo",
                "The Love train"
            };
            SetRankings(rankings);
        }

        private void SetRankings(List<string> names)
        {
            foreach (var name in names) AddRanking(name);
        }

        public void AddRanking(string name)
        {
            // Placement uses the root's current child count times its spacing, so a root with two
            // children places the new entry at 2 × childrenSpacing.
            var entryIndex = RankingsRoot.transform.childCount;
            var offset = RankingsRoot.childrenSpacing;
            var entry = Instantiate(RankingsEntryTemplate);

            entry.transform.parent = RankingsRoot.transform;
            entry.transform.localScale = Vector3.one;
            entry.transform.localPosition = offset * entryIndex;
            entry.text = name;
            entry.gameObject.SetActive(true);
            rankingEntries.Add(entry);

            Debug.Log("Added ranking: " + name);
        }

        private void OnButtonNextClicked(GuiComponent sender)
        {
            SafeActivateMenu<MissionSelectMenu>();
        }
    }
}
