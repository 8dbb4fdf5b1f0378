/*
 * Checks that cards save as 744 by 1040 PNGs with their colours, texts and creator line where
 * expected. It also checks that Chunk adds a byte payload to a saved file and reads it back, and
 * that readChunkData fills the effect, tags and numbers from rows the helpers insert. Code builds
 * payloads as two-byte codes, and AddTag and AddCard put rows into the test database opened for
 * each test instance. Near, Dark and Any look for pixels by colour inside a region, and saved
 * files go to a fresh temporary folder in each test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Raldelio.Tests {
    /// <summary>
    /// The cards: drawing and saving, the chunk data in the saved file, and a card given chunk
    /// bytes reading its rows from the card tables. Texts are ASCII so any fallback font draws them.
    /// </summary>
    public class CardTests {
        /// <summary>
        /// Edge is never given to a card; the saved-card test expects each card to draw its border
        /// in this colour at x 1 and x 742.
        /// </summary>
        static readonly Color Base = Color.FromArgb(200, 40, 60);
        static readonly Color Edge = Color.FromArgb(2, 134, 193);
        static readonly Color Created = Color.FromArgb(250, 230, 0);
        static readonly Color TagColor = Color.FromArgb(0, 200, 0);
        const string LongEffect = "Draw two cards, then put one card from your hand under this card. Each turn, the first time an opponent card is played, deal 300 damage to it and draw one more card. When this card leaves the field, return every card under it to your hand and skip your next draw.";

        /// <summary>
        /// xUnit builds a new instance for each test, so TestDatabase.Use runs before every test.
        /// </summary>
        public CardTests() {
            TestDatabase.Use();
        }

        static string NewFolder() {
            // The GUID in N format makes each folder name unique; the folders are not deleted
            // afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "raldelio-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Two-byte base-255 codes as the cards read them; -1 is FF FF.
        static byte[] Code(params int[] nums) {
            // High byte first: 300 gives 01 2D (1*255 + 45), and 1000 gives 03 EB (3*255 + 235).
            return nums.SelectMany(n => n == -1 ? new byte[] { 0xFF, 0xFF } : new[] { (byte)(n / 255), (byte)(n % 255) }).ToArray();
        }

        static void AddTag(int tag_id, string name, Color color) {
            // INSERT OR IGNORE skips a row that clashes with an existing one, so tests may add the
            // same tag again.
            TestDatabase.Execute("INSERT OR IGNORE INTO tag (tag_id, display_str, r, g, b) VALUES (@p0, @p1, @p2, @p3, @p4)", tag_id, name, color.R, color.G, color.B);
        }

        // One card row of a kind: its effect for num, and its tags in this order.
        static void AddCard(string kind, int id, int? num, string effect, params int[] tag_ids) {
            // A null num stores NULL, as for the skill's other-skill row and the waza type row.
            object n = num.HasValue ? (object)num.Value : DBNull.Value;
            // The kind row is inserted OR IGNORE, so AddCard after a direct insert, as in the waza
            // test, keeps that row.
            TestDatabase.Execute("INSERT OR IGNORE INTO " + kind + " (" + kind + "_id) VALUES (@p0)", id);
            TestDatabase.Execute("INSERT INTO " + kind + "_jpn (" + kind + "_id, num, effect) VALUES (@p0, @p1, @p2)", id, n, effect);
            for(int i = 0; i < tag_ids.Length; i++)
                TestDatabase.Execute("INSERT INTO " + kind + "_tag (" + kind + "_id, num, type, tag_id) VALUES (@p0, @p1, @p2, @p3)", id, n, i + 1, tag_ids[i]);
        }

        static bool Near(Color a, Color b) {
            // A summed channel distance under 60 lets blended edge pixels count: (205, 45, 60)
            // against Base gives 5 + 5 + 0 = 10.
            return Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) < 60 && a.A > 200;
        }

        static bool Any(Bitmap bmp, int x1, int y1, int x2, int y2, Func<Color, bool> test) {
            // Both corners are inclusive, and the scan returns at the first pixel that passes.
            for(int y = y1; y <= y2; y++)
                for(int x = x1; x <= x2; x++)
                    if(test(bmp.GetPixel(x, y)))
                        return true;
            return false;
        }

        static bool Dark(Color c) {
            // Counts opaque pixels with R + G + B under 150, as text and outline pixels are found.
            return c.A > 200 && c.R + c.G + c.B < 150;
        }

        static TypeCard NewCard(string kind) {
            switch(kind) {
            case "waza": return new TypeWazaCard();
            case "skill": return new TypeSkillCard();
            case "dogu": return new TypeDoguCard();
            case "kankyo": return new TypeKankyoCard();
            case "seiki": return new TypeSeikiCard();
            case "sobi": return new TypeSobiCard();
            // Any other kind, "my" included, gives a MyCard.
            default: return new MyCard();
            }
        }

        [Theory]
        [InlineData("waza")]
        [InlineData("skill")]
        [InlineData("dogu")]
        [InlineData("kankyo")]
        [InlineData("seiki")]
        [InlineData("sobi")]
        [InlineData("my")]
        public void SavedCardShowsColoursNameFormTagsEffectAndCreator(string kind) {
            string folder = NewFolder();
            var tag = new Tag { DisplayStr = "AB", TagColors = new int[] { TagColor.R, TagColor.G, TagColor.B } };
            var card = NewCard(kind);
            card.resetOption();
            card.Name = "Card " + kind;
            card.Form = "X";
            card.UserName = "Tester";
            card.setBaseColor(Base.R, Base.G, Base.B);
            card.setCreatedColor(Created.R, Created.G, Created.B);
            card.Effect = LongEffect;
            // MyCard takes one tag through Tag1; the other kinds take an array, here one tag and
            // an empty slot.
            if(card is MyCard my)
                my.Tag1 = tag;
            else
                card.setTags(new[] { tag, null });

            card.saveImage(folder);

            using(var bmp = new Bitmap(Path.Combine(folder, "Card " + kind + ".png"))) {
                Assert.Equal(744, bmp.Width);
                Assert.Equal(1040, bmp.Height);
                // (372, 330) is in the middle column of the 744-wide card; x 1 and x 742 sit on
                // the border, and x 10 on white inside it.
                Assert.Equal(Base.ToArgb(), bmp.GetPixel(372, 330).ToArgb());
                Assert.Equal(Edge.ToArgb(), bmp.GetPixel(1, 500).ToArgb());
                Assert.Equal(Edge.ToArgb(), bmp.GetPixel(742, 800).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(10, 500).ToArgb());
                Assert.True(Any(bmp, 30, 30, 544, 120, Dark), "name");
                Assert.True(Any(bmp, 564, 30, 714, 120, Dark), "form");
                Assert.True(Any(bmp, 40, 596, 704, 708, c => Near(c, TagColor)), "tag");
                Assert.True(Any(bmp, 50, 935, 699, 969, c => Near(c, Created)), "creator line");
                // Skill effect text is checked as dark from y 660, the other kinds but waza as
                // Base-coloured from y 652; waza gets no effect check.
                if(kind == "skill")
                    Assert.True(Any(bmp, 82, 660, 662, 930, Dark), "effect");
                else if(kind != "waza")
                    Assert.True(Any(bmp, 82, 652, 662, 930, c => Near(c, Base)), "effect");
            }
        }

        [Fact]
        public void SavedMoCardShowsFrameNameFormLinesAndCreator() {
            string folder = NewFolder();
            var frame_color = Color.FromArgb(90, 60, 150);
            var frame = new Bitmap(744, 1040);
            using(var g = Graphics.FromImage(frame)) {
                g.Clear(Color.White);
                // Only the top 10 rows of the frame carry frame_color, so (372, 5) shows the frame
                // drawn through unchanged there.
                g.FillRectangle(new SolidBrush(frame_color), 0, 0, 744, 10);
            }
            var card = new MoCard();
            card.resetOption();
            card.setFrameCard(frame);
            card.Name = "Monster";
            card.Form = "X";
            card.UserName = "Tester";
            card.MType = 3;
            card.SuperNode1 = new Node { DisplayStr = "RootNodeName" };
            card.setBaseColor(Base.R, Base.G, Base.B);
            card.setCreatedColor(Created.R, Created.G, Created.B);

            card.saveImage(folder);

            using(var bmp = new Bitmap(Path.Combine(folder, "Monster.png"))) {
                Assert.Equal(744, bmp.Width);
                Assert.Equal(1040, bmp.Height);
                Assert.Equal(frame_color.ToArgb(), bmp.GetPixel(372, 5).ToArgb());
                Assert.Equal(Base.ToArgb(), bmp.GetPixel(372, 596).ToArgb());
                Assert.True(Any(bmp, 30, 30, 544, 120, Dark), "name");
                Assert.True(Any(bmp, 564, 30, 714, 120, Dark), "form");
                // The region where SuperNode1's DisplayStr is expected.
                Assert.True(Any(bmp, 400, 770, 462, 815, Dark), "node name");
                Assert.True(Any(bmp, 50, 935, 699, 969, c => Near(c, Created)), "creator line");
            }
        }

        [Fact]
        public void ChunkAddedToSavedCardReadsBackAndLoadsTheCard() {
            AddTag(101, "AB", TagColor);
            AddCard("dogu", 300, 2, "Chunk effect", 101);
            string folder = NewFolder();
            var card = new TypeDoguCard();
            card.resetOption();
            card.Name = "Saved";
            card.saveImage(folder);
            // Eight codes, 16 bytes: id 300, four zero codes in bytes 2 to 9, then num 2 in bytes
            // 10 and 11, matching the dogu row added above.
            byte[] data = Code(300, 0, 0, 0, 0, 2, 0, 0);

            Chunk.Add(Path.Combine(folder, "Saved.png"), data);

            Assert.Equal(data, Chunk.Read(Path.Combine(folder, "Saved.png")));
            Assert.Equal(data, card.getChunkData(folder));
            var tags = new Tag[4];
            var loaded = new TypeDoguCard();
            // readChunkData fills the array given to setTags, so the caller's own tags array is
            // checked.
            loaded.setTags(tags);
            loaded.readChunkData(card.getChunkData(folder));
            Assert.Equal("Chunk effect", loaded.Effect);
            Assert.Equal(101, tags[0].Id);
        }

        [Fact]
        public void ChunkAddKeepsTheFileBeforeAndAfterThePayload() {
            string folder = NewFolder();
            var card = new TypeSobiCard();
            card.resetOption();
            card.Name = "Plain";
            card.saveImage(folder);
            string path = Path.Combine(folder, "Plain.png");
            byte[] before = File.ReadAllBytes(path);
            byte[] data = Enumerable.Range(1, 20).Select(i => (byte)i).ToArray();

            Chunk.Add(path, data);

            byte[] after = File.ReadAllBytes(path);
            // Add inserts the payload plus 8 bytes, so with 20 bytes the file grows by 28.
            Assert.Equal(before.Length + data.Length + 8, after.Length);
            // The first 0x71 bytes are unchanged, the byte at 0x71 holds the payload length of 20,
            // and the original bytes from 0x74 on follow at 0x74 + 8 + 20 = 0x90.
            Assert.Equal(before.Take(0x71), after.Take(0x71));
            Assert.Equal(data.Length, after[0x71]);
            Assert.Equal(before.Skip(0x74), after.Skip(0x74 + 8 + data.Length));
            // A second Add keeps the first payload.
            Chunk.Add(path, new byte[] { 9, 9 });
            // Read still returns the first 20 bytes, not 9, 9.
            Assert.Equal(data, Chunk.Read(path));
        }

        // Bytes 2-9 hold other codes, with rows of their own: a code read at another offset
        // finds the wrong row.
        [Theory]
        [InlineData("dogu")]
        [InlineData("kankyo")]
        [InlineData("seiki")]
        [InlineData("sobi")]
        public void CardGivenChunkHasTheTagsAndEffectOfItsRow(string kind) {
            AddTag(201, "AB", TagColor);
            AddTag(202, "CD", Base);
            AddTag(203, "EF", Created);
            // Only this row has id 1000 and num 4; an id read from bytes 2 and 3 gives 3 and so
            // the "Wrong id" row, and a num read from bytes 2 to 9 gives 3 and so "Wrong effect".
            AddCard(kind, 1000, 4, "Right effect", 202, 201);
            AddCard(kind, 1000, 3, "Wrong effect", 203);
            AddCard(kind, 4, 1000, "Wrong id", 203);
            AddCard(kind, 3, 4, "Wrong id", 203);
            var tags = new Tag[4];
            var card = NewCard(kind);
            card.setTags(tags);

            // Bytes 0 and 1 give 1000 and bytes 10 and 11 give 4; every other code is 3.
            card.readChunkData(Code(1000, 3, 3, 3, 3, 4, 3, 3));

            Assert.Equal("Right effect", card.Effect);
            // The tags follow their type order (202 first, then 201), tags[0] carries Base's
            // colour, and slots past the two tags stay null.
            Assert.Equal(new[] { "CD", "AB" }, tags.Take(2).Select(t => t.DisplayStr));
            Assert.Equal(new[] { Base.R, Base.G, Base.B }, tags[0].TagColors.Select(c => (byte)c));
            Assert.Null(tags[2]);
        }

        [Fact]
        public void SkillCardGetsItsTypesThenItsOtherSkills() {
            AddTag(301, "S1", TagColor);
            AddTag(302, "S2", Base);
            AddTag(303, "O1", Created);
            AddCard("skill", 30, 5, "Skill effect", 302, 301);
            // A row with no num and no effect supplies the other skill, which fills in after the
            // two type tags.
            AddCard("skill", 30, null, null, 303);
            var tags = new Tag[4];
            var card = new TypeSkillCard();
            card.setTags(tags);

            // Six codes: id 30, then num 5 in bytes 10 and 11.
            card.readChunkData(Code(30, 0, 0, 0, 0, 5));

            Assert.Equal("Skill effect", card.Effect);
            Assert.Equal(new[] { "S2", "S1", "O1" }, tags.Take(3).Select(t => t.DisplayStr));
            Assert.Null(tags[3]);
        }

        [Fact]
        public void WazaCardGetsTypeAndBasePowerFromItsRowAndNumbersFromTheChunk() {
            AddTag(401, "W1", TagColor);
            TestDatabase.Execute("INSERT INTO waza (waza_id, base_power) VALUES (@p0, @p1)", 40, 120);
            AddCard("waza", 40, null, null, 401);
            var tags = new Tag[2];
            var card = new TypeWazaCard();
            card.setTags(tags);

            // Bytes 10 and 11 give MType 12, bytes 12 and 13 Power 1000, bytes 14 and 15 Cost 7;
            // BasePower 120 comes from the waza row, and Form " 12型" from MType.
            card.readChunkData(Code(40, 0, 0, 0, 0, 12, 1000, 7));

            Assert.Equal("W1", tags[0].DisplayStr);
            Assert.Equal(120, card.BasePower);
            Assert.Equal(12, card.MType);
            Assert.Equal(1000, card.Power);
            Assert.Equal(7, card.Cost);
            Assert.Equal(" 12型", card.Form);
        }

        [Fact]
        public void MyCardLeavesTagsCodedFFFFEmpty() {
            AddTag(501, "M1", TagColor);
            AddTag(502, "M2", Base);
            AddCard("my_card", 50, 1, null, 501);
            AddCard("my_card", 50, 2, null, 502);
            AddCard("my_card", 50, 6, "My effect");
            var card = new MyCard();

            // After id 50 come four tag codes and then the effect num: 1 and 2 pick rows num 1 and
            // 2, FF FF leaves a tag null, and 6 picks the effect row.
            card.readChunkData(Code(50, 1, -1, 2, -1, 6));

            Assert.Equal("M1", card.Tag1.DisplayStr);
            Assert.Null(card.Tag2);
            Assert.Equal("M2", card.Tag3.DisplayStr);
            Assert.Null(card.Tag4);
            Assert.Equal("My effect", card.Effect);
        }

        [Fact]
        public void CardGivenUnknownIdHasNoTagsNorEffectAndStillSaves() {
            string folder = NewFolder();
            foreach(var kind in new[] { "dogu", "skill", "waza", "my" }) {
                var tags = new Tag[4];
                var card = NewCard(kind);
                card.resetOption();
                card.Name = "Unknown " + kind;
                card.setTags(tags);

                // Id 9999 has no rows, so nothing matches, whatever the other codes are.
                card.readChunkData(Code(9999, 1, 1, 1, 1, 1, 1, 1));

                Assert.Null(card.Effect);
                Assert.All(tags, t => Assert.Null(t));
                card.saveImage(folder);
                Assert.True(File.Exists(Path.Combine(folder, "Unknown " + kind + ".png")));
            }
        }

        [Fact]
        public void WideImageIsTrimmedIntoTheTopOfTheCard() {
            // The image is twice the card's width and filled with Base; after trimming, y 100 is
            // Base and y 900 fully transparent, so it covers only the upper part of the card.
            var image = new Bitmap(1488, 520);
            using(var g = Graphics.FromImage(image))
                g.Clear(Base);
            var card = new TypeSobiCard();
            card.resetOption();

            card.setTrimming(image);

            // CardTrimmingImage is a non-public instance field of BaseCard, reached here through
            // reflection.
            var trimmed = (Bitmap)typeof(BaseCard).GetField("CardTrimmingImage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(card);
            Assert.Equal(Base.ToArgb(), trimmed.GetPixel(372, 100).ToArgb());
            Assert.Equal(0, trimmed.GetPixel(372, 900).A);
        }

        class OutlinedText : BaseCard {
            /// <summary>
            /// Derives from BaseCard to call drawFuchiMojiCenter directly and return CardImage.
            /// </summary>
            public Bitmap Draw() {
                resetOption();
                setBaseColor(Base.R, Base.G, Base.B);
                drawFuchiMojiCenter("HHH", 100, 100, 600, 400, "DejaVu Sans", 80);
                return CardImage;
            }
        }

        // The outline follows the filled text, at the same size: their left and bottom edges meet.
        [Fact]
        public void OutlinedTextLinesUpWithItsFill() {
            var bmp = new OutlinedText().Draw();
            // 744 and 0 start beyond any x and y in the scan, so the first hit replaces them; the
            // bottom values end on the last row with a hit, since y only grows.
            int left_fill = 744, left_line = 744, bottom_fill = 0, bottom_line = 0;
            for(int y = 100; y < 400; y++)
                for(int x = 100; x < 600; x++) {
                    var c = bmp.GetPixel(x, y);
                    if(Near(c, Base)) { left_fill = Math.Min(left_fill, x); bottom_fill = y; }
                    if(Dark(c)) { left_line = Math.Min(left_line, x); bottom_line = y; }
                }
            Assert.True(bottom_fill > 0);
            // The outline may reach up to 3 pixels left of the fill and up to 3 below it, and no
            // further.
            Assert.InRange(left_line, left_fill - 3, left_fill);
            Assert.InRange(bottom_line, bottom_fill, bottom_fill + 3);
        }

        [Fact]
        public void MoCardGivenChunkHasItsAttackAndDefence() {
            var card = new MoCard();

            // Codes alternate between attack and defence: 100, 1000 and -1 go to attack, 200, 5
            // and -1 to difence, with FF FF reading as -1.
            card.readChunkData(Code(100, 200, 1000, 5, -1, -1));

            Assert.Equal(new[] { 100, 1000, -1 }, card.attack);
            Assert.Equal(new[] { 200, 5, -1 }, card.difence);
        }
    }
}
