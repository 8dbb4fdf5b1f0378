/*
 * Defines the fixed catalogue of tag kinds. Each TagType here carries a foreground colour string,
 * a background colour string and a display text, and a few also set Self, TagRange or Reason. All
 * tags are created once in static readonly fields and gathered in order in the Self collection,
 * which gives callers one list to walk. TransitionTree picks Inclusion, Transition1, Transition2
 * and Inclusion2 from here when it turns table rows into nodes.
 */
using System.Collections.ObjectModel;

namespace Raldelio
{
    /// <summary>
    /// タグが掛かる向き
    /// </summary>
    public enum TagRange
    {
        /// <summary>
        /// Both is the first member and so has the value 0, the default for a TagRange that is
        /// never assigned.
        /// </summary>
        Both,
        /// <summary>
        /// ForwardOnly is used by Inclusion and Inclusion2, and BackwardOnly only by Gaikouteki.
        /// </summary>
        ForwardOnly,
        BackwardOnly,
    }

    /// <summary>
    /// Every tag is a shared static readonly TagType value, so every user of a tag sees the same
    /// settings.
    /// </summary>
    public class TagTypes
    {
        /// <summary>
        /// Inclusion, Gaikouteki and Inclusion2 are the only tags here that set Self and TagRange;
        /// every other tag keeps whatever defaults TagType gives them.
        /// </summary>
        public static readonly TagType Inclusion = new TagType
        {
            ForwardColor = "#FF000000",
            BackColor = "#FFffffff",
            TagText = "包含",
            Self = true,
            TagRange = TagRange.ForwardOnly,
        };
        /// <summary>
        /// PareChil and ChilPare have identical colours and differ only in TagText.
        /// </summary>
        public static readonly TagType PareChil = new TagType
        {
            ForwardColor = "#FF00ff00",
            BackColor = "#FFffffff",
            TagText = "親子",
        };
        public static readonly TagType ChilPare = new TagType
        {
            ForwardColor = "#FF00ff00",
            BackColor = "#FFffffff",
            TagText = "子親",
        };
        /// <summary>
        /// NodeTree and NodeForest share a foreground colour and differ only in background and
        /// text.
        /// </summary>
        public static readonly TagType NodeTree = new TagType
        {
            ForwardColor = "#FFff00ff",
            BackColor = "#FFffdeff",
            TagText = "例題",
        };
        public static readonly TagType NodeForest = new TagType
        {
            ForwardColor = "#FFff00ff",
            BackColor = "#FFffeeff",
            TagText = "週辺",
        };
        public static readonly TagType Gaikouteki = new TagType
        {
            ForwardColor = "#FF000000",
            BackColor = "#FFeaeaea",
            TagText = "概念的",
            Self = true,
            TagRange = TagRange.BackwardOnly,
        };
        // 「giben,kan;dekiru」(AとB)が根
        public static readonly TagType AA = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFd0ffff",
            TagText = "AA",
        };
        /// <summary>
        /// The sixteen two-letter tags from AA to BetaBeta share one foreground and repeat the same
        /// four-step background cycle, so within each group of four the background marks the
        /// position. For example, AA, AB, BA and BB all share the first background, so the groups
        /// cannot be told apart by colour alone.
        /// </summary>
        public static readonly TagType AAlpha = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFd0ffd0",
            TagText = "Aα",
        };
        public static readonly TagType AlphaA = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFffffd0",
            TagText = "αA",
        };
        public static readonly TagType AlphaAlpha = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFffcccc",
            TagText = "αα",
        };
        public static readonly TagType AB = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFd0ffff",
            TagText = "AB",
        };
        public static readonly TagType ABeta = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFd0ffd0",
            TagText = "Aβ",
        };
        public static readonly TagType AlphaB = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFffffd0",
            TagText = "αB",
        };
        public static readonly TagType AlphaBeta = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFffcccc",
            TagText = "αβ",
        };
        public static readonly TagType BA = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFd0ffff",
            TagText = "BA",
        };
        public static readonly TagType BAlpha = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFd0ffd0",
            TagText = "Bα",
        };
        public static readonly TagType BetaA = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFffffd0",
            TagText = "βA",
        };
        public static readonly TagType BetaAlpha = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFffcccc",
            TagText = "βα",
        };
        public static readonly TagType BB = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFd0ffff",
            TagText = "BB",
        };
        public static readonly TagType BBeta = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFd0ffd0",
            TagText = "Bβ",
        };
        public static readonly TagType BetaB = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFffffd0",
            TagText = "βB",
        };
        public static readonly TagType BetaBeta = new TagType
        {
            ForwardColor = "#FF00cdcd",
            BackColor = "#FFffcccc",
            TagText = "ββ",
        };
        /// <summary>
        /// Inclusion2 has the same colours, Self and TagRange as Inclusion, so only TagText and
        /// Reason, which no other tag sets, tell them apart.
        /// </summary>
        public static readonly TagType Inclusion2 = new TagType
        {
            ForwardColor = "#FF000000",
            BackColor = "#FFffffff",
            TagText = "包含（どちらか）",
            Self=true,
            TagRange=TagRange.ForwardOnly,
            Reason = true,
        };

        /// <summary>
        /// Transition1 and Transition2 share their colours; TransitionTree.searchNodes chooses
        /// between them by the row's text id.
        /// </summary>
        public static readonly TagType Transition1 = new TagType
        {
            ForwardColor = "#FFff00ff",
            BackColor = "#FFffffff",
            TagText = "からへの過程",
        };
        public static readonly TagType Transition2 = new TagType
        {
            ForwardColor = "#FFff00ff",
            BackColor = "#FFffffff",
            TagText = "からへの経路",
        };

        /// <summary>
        /// Holds all 25 tags in declaration order, and callers cannot add or remove entries through
        /// the ReadOnlyCollection. This must stay below the fields it lists, because static
        /// initializers run in textual order and any field declared after it would still be null
        /// when the array is built.
        /// </summary>
        public static ReadOnlyCollection<TagType> Self = new ReadOnlyCollection<TagType>(new[]
        {
            Inclusion, PareChil, ChilPare, NodeTree, NodeForest, Gaikouteki,
            AA, AAlpha, AlphaA, AlphaAlpha,
            AB, ABeta, AlphaB,AlphaBeta,
            BA, BAlpha, BetaA, BetaAlpha,
            BB, BBeta, BetaB, BetaBeta,

            Inclusion2,

            Transition1, Transition2
        });
    }
}
