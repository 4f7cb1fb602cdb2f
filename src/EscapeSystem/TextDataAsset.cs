/*
 * Stores a level's dialogue and the character art as one serialized Unity asset, with lookups by
 * tag. Each level holds text entries, and each entry holds the ordered lines that make up one
 * exchange. GetTextData finds a level, then rewrites every line's text in place through GetCnText
 * before it returns the entry asked for. GetCnText looks up a line by exact whole-string match and
 * returns its listed replacement. Sprites are found through the separate texture list, by
 * character tag and optionally by face tag. OutTextData and OutHintData write plain-text dumps to
 * the persistent data folder, with line breaks and entry ends turned into visible markers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace EscapeSystem
{
    /// <summary>
    /// As a ScriptableObject, one instance is an asset that every caller shares. Any change made
    /// through its methods, such as the text rewrite in GetTextData, is seen by every later caller
    /// of the same instance.
    /// </summary>
    public class TextDataAsset : ScriptableObject
    {

        /// <summary>
        /// Holds all levels in the order the serializer stores them. Lookups scan it from the
        /// front, so when two levels share a leveltag, the earlier one is always the one found.
        /// </summary>
        [SerializeField]
        private List<LevelData> leveldatas = null;

        /// <summary>
        /// Holds character art, kept apart from the dialogue. A DataObj links to an entry here only
        /// through an equal charatag string.
        /// </summary>
        [SerializeField]
        private List<TextureData> texturedatas = null;

        /// <summary>
        /// Holds one character's base sprite and a list of alternate face sprites, each picked by
        /// its own tag string.
        /// </summary>
        [Serializable]
        public class TextureData : GameExtention.EditorExtention
        {
            public string charatag = null;
            public Sprite chara = null;

            [Serializable]
            public class FaceData
            {
                public string tag;
                public Sprite face = null;
            }
            /// <summary>
            /// Starts empty rather than null, so GetFaceSprite can run its query on a new entry
            /// without a null check.
            /// </summary>
            public List<FaceData> faces = new List<FaceData>();
            public bool isface_foldout;

            /// <summary>
            /// Returns the sprite of the first face whose tag equals facetag under ordinal string
            /// equality. It returns null both when no tag matches and when the matching entry has
            /// no sprite assigned, and callers cannot tell these two cases apart.
            /// </summary>
            public Sprite GetFaceSprite(string facetag)
            {
                // FirstOrDefault stops at the first match, so a duplicate tag further down the
                // list is never reached.
                var facedata = faces.Where(face => face.tag == facetag).FirstOrDefault();
                if (facedata != null)
                {
                    return facedata.face;
                }
                return null;
            }
        }

        /// <summary>
        /// Pairs a plain callback with a coroutine factory, so an event can be either instant or
        /// spread over frames. The struct has no [Serializable] attribute and holds delegates, so
        /// Unity's serializer does not store it. The start and end fields that use it hold values
        /// only when code assigns them at runtime, and they are empty after the asset loads.
        /// </summary>
        public struct Event
        {
            public Action action;
            public Func<IEnumerator> ienumerator;
        }

        /// <summary>
        /// Per-line display settings, nested inside each DataObj. The number fields start at -1
        /// rather than 0.
        /// </summary>
        [Serializable]
        public class TextOption
        {
            public bool isfouldout = false;
            public string colorcode = null;
            public int color = -1;
            public string font = null;
            public int fontsize = -1;

            /// <summary>
            /// The pattern asks for a '#' followed by one or more ASCII letters or digits that run
            /// to the end of the string. For example, "#FF00AA" fits, while "FF00AA" without the
            /// '#' does not. Reading this property calls IsMatch on colorcode, which starts as
            /// null.
            /// </summary>
            public bool IsColorCode { get { return colorcode.IsMatch("#[0-9a-zA-Z]+$"); } }
        }

        /// <summary>
        /// One displayed line. The text is what GetCnText rewrites. charatag and facetag are the
        /// keys passed to GetCharaSprite, so they only find art when they equal a TextureData
        /// charatag and a FaceData tag exactly.
        /// </summary>
        [Serializable]
        public class DataObj : GameExtention.EditorExtention
        {
            public string charatag = null;
            public string charaname = null;
            public string facetag = null;
            public string point = null;
            public string text = null;
            /// <summary>
            /// Like TextData's own pair, these Event fields are not serialized, so any per-line
            /// hook must be assigned from code after loading.
            /// </summary>
            public Event start;
            public Event end;
            public float sendspeed = -1.0f;
            public TextOption options = new TextOption();
        }

        /// <summary>
        /// One callable exchange, found by calltag inside its level. The order of dataobjs is the
        /// order in which the lines are stored and dumped.
        /// </summary>
        [Serializable]
        public class TextData : GameExtention.EditorExtention
        {
            /// <summary>
            /// Every new entry starts with the same literal placeholder. Until an entry is renamed,
            /// several entries can share this calltag, and GetTextData then returns only the first
            /// of them.
            /// </summary>
            public string calltag = "タグを入力して下さい";

            public Event start;
            public Event end;

            public List<DataObj> dataobjs = new List<DataObj>();
        }

        /// <summary>
        /// Groups the text entries of one level under a leveltag, which is the first key used by
        /// GetTextData and OutTextData.
        /// </summary>
        [Serializable]
        public class LevelData : GameExtention.EditorExtention
        {
            public bool edittag = false;
            /// <summary>
            /// Same shared placeholder as calltag. A level left unnamed collides with any other
            /// unnamed level, and the earlier one wins lookups.
            /// </summary>
            public string leveltag = "タグを入力して下さい";
            public List<TextData> textdatas = new List<TextData>();
        }

        /// <summary>
        /// Both properties return the stored List objects themselves, not copies. Adding, removing
        /// or reordering through them changes the asset's own data.
        /// </summary>
        public List<LevelData> GetLevelList { get { return leveldatas; } }
        public List<TextureData> GetTextureList { get { return texturedatas; } }

        /// <summary>
        /// Linear scan by exact, case-sensitive tag equality. It returns the first match, or null
        /// when no level has the tag.
        /// </summary>
        public LevelData GetLevelData(string leveltag)
        {
            var data = leveldatas.Where((dataobj) => dataobj.leveltag == leveltag);
            return data.FirstOrDefault();
        }

        /// <summary>
        /// Two-step lookup: level by leveltag, then entry by calltag within that level. It returns
        /// null when either tag is missing. Finding a level has a side effect that reaches past the
        /// requested entry: every line in every entry of that level is rewritten through GetCnText,
        /// not just the lines of the entry returned.
        /// </summary>
        public TextData GetTextData(string leveltag, string calltag)
        {
            LevelData leveldata = GetLevelData(leveltag);
            if (leveldata != null)
            {
                // ReplaceTextData changes the stored objects and returns the same instance, so the
                // reassignment keeps leveldata pointing at the same level. The rewrite stays in
                // the asset after this call. On a second call the already-rewritten text is passed
                // through GetCnText again, and text that matches no key comes back unchanged.
                leveldata = ReplaceTextData(leveldata);
                // This runs after the rewrite, so the DataObj objects in the returned entry
                // already carry the replaced text.
                return leveldata.textdatas.Where(textdata => textdata.calltag == calltag).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Same first-match scan as GetLevelData, over the texture list. It returns null when no
        /// character has the tag.
        /// </summary>
        public TextureData GetCharaData(string charatag)
        {
            var data = texturedatas.Where((textureobj) => textureobj.charatag == charatag);
            return data.FirstOrDefault();
        }

        /// <summary>
        /// Returns only the base character sprite. A face tag plays no part in this overload.
        /// </summary>
        public Sprite GetCharaSprite(string charatag)
        {
            TextureData textureData = GetCharaData(charatag);
            if (textureData != null)
            {
                return textureData.chara;
            }
            return null;
        }

        /// <summary>
        /// Delegates to TextureData.GetFaceSprite. When the character exists but the face tag
        /// matches nothing, the result is null; this overload does not fall back to the base
        /// sprite.
        /// </summary>
        public Sprite GetCharaSprite(string charatag, string facetag)
        {
            TextureData textureData = GetCharaData(charatag);
            if (textureData != null)
            {
                return textureData.GetFaceSprite(facetag);
            }
            return null;
        }

        /// <summary>
        /// NotEditable stops the Unity Inspector from editing the asset directly. This runs each
        /// time Unity enables the object, such as on load, so the flag is set again even if
        /// something cleared it earlier.
        /// </summary>
        void OnEnable()
        {
            hideFlags = HideFlags.NotEditable;
        }

        /// <summary>
        /// Dumps every line of one level to "&lt;persistentDataPath&gt;/&lt;leveltag&gt;.txt",
        /// overwriting any earlier file of that name. It does nothing when the level is missing.
        /// Because it reads the same stored objects that GetTextData rewrites, calling it after
        /// GetTextData on this level writes the replaced text, not the original.
        /// </summary>
        public void OutTextData(string leveltag)
        {
            LevelData levelData = GetLevelData(leveltag);
            if(levelData != null)
            {
                // Built by repeated string concatenation. An empty level, or one whose entries
                // hold no lines, produces an empty file.
                string text = "";
                foreach (var tdat in levelData.textdatas)
                {
                    foreach (var dat in tdat.dataobjs)
                    {
                        // Each line's own line breaks become the literal marker "[n]", so every
                        // DataObj takes exactly one line of the file. For example, the text "A\nB"
                        // is written as "A[n]B" followed by a single newline.
                        string datatext = dat.text.Replace("\n", "[n]");
                        text += datatext + "\n";
                    }
                }
                // The leveltag goes straight into the file name, with "/" as the separator and
                // ".txt" appended.
                File.WriteAllText(Application.persistentDataPath + "/" + leveltag + ".txt", text);
            }
        }

        /// <summary>
        /// Overwrites the text of every DataObj in every TextData of the level with the result of
        /// GetCnText, and returns the same LevelData it was given. Text with no matching key,
        /// including null, comes back unchanged, so those lines keep their original value.
        /// </summary>
        LevelData ReplaceTextData(LevelData levelData)
        {
            for(int i = 0; i < levelData.textdatas.Count; i++)
            {
                for(int j = 0; j < levelData.textdatas[i].dataobjs.Count; j++)
                {
                    // The assignment goes through the list indexers onto the DataObj objects
                    // themselves, so the change is visible to every holder of this level.
                    levelData.textdatas[i].dataobjs[j].text = GetCnText(levelData.textdatas[i].dataobjs[j].text);
                }
            }
            return levelData;
        }

        /// <summary>
        /// Loads a HintData asset from the Resources path "Data/HintData" and writes its Answer,
        /// Hint1 and Hint2 collections to three fixed file names in the persistent data folder.
        /// Each element is followed by the "[END]" marker and a newline, so elements that span
        /// several lines can still be split apart again. Each run overwrites the three files.
        /// </summary>
        public void OutHintData()
        {
            // Resources.Load returns null when no asset of this type exists at the path. That case
            // is handled just below.
            HintData hintData = Resources.Load<HintData>("Data/HintData");
            string answer = "";
            string hint1 = "";
            string hint2 = "";
            
            // Returns before any file is touched, so a failed load leaves earlier dumps as they
            // were instead of emptying them.
            if(hintData == null)
            {
                return;
            }

            // For example, two elements "x" and "y" produce "x[END]\ny[END]\n". An empty
            // collection produces an empty file.
            foreach (var str in hintData.Answer.text)
            {
                answer = answer + str + "[END]\n";
            }

            foreach (var str in hintData.Hint1.text)
            {
                hint1 = hint1 + str + "[END]\n";
            }

            foreach (var str in hintData.Hint2.text)
            {
                hint2 = hint2 + str + "[END]\n";
            }

            // All three files are written only after all three strings are built, in the fixed
            // order Answer, Hint1, Hint2.
            File.WriteAllText(Application.persistentDataPath + "/" + "outAnswer.txt", answer);
            File.WriteAllText(Application.persistentDataPath + "/" + "outHint1.txt", hint1);
            File.WriteAllText(Application.persistentDataPath + "/" + "outHint2.txt", hint2);

        }

        /// <summary>
        /// Looks up the input in a single chain of equality tests and returns the replacement
        /// listed for the first literal it equals. The match is on the whole string, ordinal and
        /// case-sensitive, so line breaks, ellipses and full-width punctuation must be identical.
        /// Input that equals no literal, including null, is returned unchanged. Each call walks the
        /// chain from the top, and ReplaceTextData calls it once per line, so the cost grows with
        /// both the number of lines and the number of entries here.
        /// </summary>
        public string GetCnText(string jptext)
        {
            // The key must contain the same "\n" that the stored line has. For example, the same
            // words with the break left out, or with a trailing space added, match nothing and are
            // returned as they are.
            if (jptext == "オレは冒険家のロビン\nこんな嵐の中船を漕いでいるのには訳がある")
            {
                return "我是冒险家罗宾\n在这暴风雨中划船是有原因的";
            }
            else if (jptext == "大嵐の日に現れるという\n伝説の虹を見るためだ")
            {
                return "为了看到只有在暴风雨的日子里才出现的\n传说中的彩虹";
            }
            else if (jptext == "なんで虹なんかのためにって？")
            {
                return "你问为什么为了区区彩虹？";
            }
            else if (jptext == "伝・説・の！伝説の虹だぞ！\nワクワクするだろ？")
            {
                return "传·说·的！是传说的彩虹\n激动起来了对吧？";
            }
            else if (jptext == "理由なんてそれで十分だ！")
            {
                return "理由之类的这个就足够了！";
            }
            else if (jptext == "…本当に虹なんて現れるのか？\n (弱気になってきた…)")
            {
                return "…不过真的会有彩虹出现吗？\n（我越来越没底气了……）";
            }
            else if (jptext == "うおおおお！！！")
            {
                return "呜哦哦哦哦！！！";
            }
            else if (jptext == "大きな黒い波だ！\nこいつは…きびしいぜ…")
            {
                return "好大的黑色浪涛!\n这个…有点麻烦了啊…";
            }
            else if (jptext == "ドドドドドドドド")
            {
                return "咚咚咚咚咚咚咚咚";
            }
            else if (jptext == "うわぁぁぁぁぁぁぁ！！！")
            {
                return "哇啊啊啊啊啊啊啊啊！！！";
            }
            else if (jptext == "(ぴちゃん)")
            {
                return "(PIANG！)";
            }
            else if (jptext == "うっ…頭が痛い\nどうやら気を失っていたみたいだ…")
            {
                return "呜…头好痛\n看起来刚刚失去意识了";
            }
            else if (jptext == "ここは一体…")
            {
                return "这里是…";
            }

            else if (jptext == "いつの時代の像だろうか…")
            {
                return "不知道哪个时代的雕像吧…";
            }
            else if (jptext == "これは日記…？\nなぜこんな所に…")
            {
                return "这是日记…？\n为什么在这样的地方…";
            }
            else if (jptext == "日記")
            {
                return "日记";
            }
            else if (jptext == "折れた木の棒だ\n何かに使えるかもしれない")
            {
                return "折断了的木棒\n说不定能派上用处";
            }
            else if (jptext == "折れた木の棒")
            {
                return "折断了的木棒";
            }
            else if (jptext == "これは…確かアジアの楽器だ\nなんでこんな所に…")
            {
                return "这东西…我记得是中国的传统乐器\n为什么在这样的地方…";
            }
            else if (jptext == "この弦、何かに使えるかもしれない\n持っておこう")
            {
                return "这个弦、说不定能派上用处\n带上吧";
            }
            else if (jptext == "二胡の弦")
            {
                return "二胡的弦";
            }
            else if (jptext == "これで届かないものも\n取れるな！")
            {
                return "这下够不到的地方也\n能够到了！";
            }
            else if (jptext == "木の棒")
            {
                return "木棒";
            }
            else if (jptext == "何だこれは？\n何か絵がかかれているようだが…")
            {
                return "这是什么？\n好像有什么画在这上面…";
            }
            else if (jptext == "布")
            {
                return "布";
            }
            else if (jptext == "海賊旗だったのか！")
            {
                return "原来是海盗旗！";
            }
            else if (jptext == "海賊旗")
            {
                return "海盗旗";
            }
            else if (jptext == "Vickieの日記")
            {
                return "Vickie的日记";
            }
            else if (jptext == "ついていないな…")
            {
                return "真是不走运啊…";
            }
            else if (jptext == "黒い大きな波にのまれたと思ったら、\nこの洞窟のような場所に…")
            {
                return "刚被黑色的大浪涛吞没，\n就被带到这个洞穴来…";
            }
            else if (jptext == "！？")
            {
                return "！？";
            }
            else if (jptext == "オレよりも前に同じような目に\nあったやつが…！？")
            {
                return "和我遭到\n相同境遇的人吗…！？";
            }
            else if (jptext == "これは重要な手がかりを手に入れたぞ！！")
            {
                return "这可是得到重要线索了！";
            }
            else if (jptext == "日記はこの日付で終わっている\nとりあえず読んでみるか…")
            {
                return "日记到这一天就结束了\n总之先读读看吧…";
            }
            else if (jptext == "像…何処かで見たな\n探してみるか")
            {
                return "雕像…在哪呢\n找找看吧";
            }



            else if (jptext == "日記によると、\nこの下に何かが隠されているようだが…")
            {
                return "根据日记所述，\n这下面似乎藏着什么东西…";
            }
            else if (jptext == "これが日記に書いてあった\n宝箱か！")
            {
                return "这是日记里出现过的\n宝箱吗！";
            }
            else if (jptext == "これでロープが切れるな！")
            {
                return "这下就能切断绳子了！";
            }
            else if (jptext == "小刀")
            {
                return "小刀";
            }
            else if (jptext == "これで中の物を取れる！")
            {
                return "这样就可以取出里面的东西了！";
            }
            else if (jptext == "旅のお供に持ってきた\nコインの図鑑だ")
            {
                return "这是出来旅行带着\n用来消遣的硬币图鉴";
            }
            else if (jptext == "コインの図鑑")
            {
                return "硬币图鉴";
            }



            else if (jptext == "金貨はエドワルダ１世、\n銀貨が２世、銅貨が３世か")
            {
                return "金币是爱德华1世、\n银币是2世、铜币是3世";
            }
            else if (jptext == "何かの本があるな…")
            {
                return "有本什么书在里面…";
            }
            else if (jptext == "古代語の翻訳本だ！\nこれで壁の文字が読める！")
            {
                return "古代语翻译书！\n这样就能读墙壁上的文字了！";
            }
            else if (jptext == "古代語の翻訳本")
            {
                return "古代语翻译书";
            }
            else if (jptext == "ええっとこの辞書によれば…")
            {
                return "嗯。和字典上对照的话…";
            }
            else if (jptext == "コ・コ・ハ・キ・ケ・ン")
            {
                return "这·里·危·险";
            }
            else if (jptext == "どういうことだ ?")
            {
                return "这是怎么回事？";
            }
            else if (jptext == "ん…？地震か…？")
            {
                return "嗯？地震吗…？";
            }
            else if (jptext == "うわっ！！？なんだ！！")
            {
                return "呜哇！！？怎么了！！";
            }
            else if (jptext == "うわあぁぁぁぁ！！！")
            {
                return "呜哇啊啊啊啊啊！！！";
            }
            else if (jptext == "うっ...何だったんだ？")
            {
                return "呜…发生了什么？";
            }
            else if (jptext == "何か波に飲まれた感覚だったが…")
            {
                return "感觉像是被波浪吞没了一样…";
            }
            else if (jptext == "...あそこから落ちたのか？")
            {
                return "…从那里掉下来的吗？";
            }
            else if (jptext == "…ん？\nあっちのほうが明るいぞ…")
            {
                return "…嗯？\n那边有亮光…";
            }
            else if (jptext == "もしかして出口か…？")
            {
                return "莫非是出口吗…？";
            }
            else if (jptext == "街！？...ますますおかしな所だ")
            {
                return "街道！？…这地方越来越奇妙了";
            }

            else if (jptext == "円形状の木材…？\n何か模様も入っている")
            {
                return "圆形的木头…？\n有什么花纹的在上面";
            }
            else if (jptext == "円形状の木材")
            {
                return "圆形的木头";
            }
            else if (jptext == "何か突起物があるな\nどこかにはめるのだろうか？")
            {
                return "有个什么凸起来了啊\n是能够嵌在哪里吗？";
            }
            else if (jptext == "どこかのカギだ")
            {
                return "一把哪里的钥匙";
            }
            else if (jptext == "カギ")
            {
                return "钥匙";
            }
            else if (jptext == "中に入ってみよう")
            {
                return "进去看看吧";
            }
            else if (jptext == "カギがかかっているな\nどこかにカギがないか探してみるか")
            {
                return "上着锁\n去哪里找找看钥匙吧";
            }
            else if (jptext == "はまった！")
            {
                return "嵌进去了！";
            }
            else if (jptext == "…ん？")
            {
                return "……嗯？";
            }
            else if (jptext == "模様が重なって記号になったな")
            {
                return "花纹叠在一起变成符号了";
            }
            else if (jptext == "変な模様と穴があるテーブルだな")
            {
                return "有着奇怪的花纹和洞的桌子";
            }
            else if (jptext == "白と黄の印…？")
            {
                return "白色和黄色的标记…？";
            }
            else if (jptext == "看板だ\n白と黄の文字…")
            {
                return "招牌板上\n白色和黄色的文字…";
            }
            else if (jptext == "何か入っているな")
            {
                return "有什么东西在里面";
            }
            else if (jptext == "郵便受けのようだが、\n開かないな")
            {
                return "好像是信箱\n打不开";
            }
            else if (jptext == "綺麗な石だ\n…この形何処かで見たな")
            {
                return "一块漂亮的石头\n…这个形状在哪里看到过";
            }
            else if (jptext == "綺麗な石")
            {
                return "漂亮的石头";
            }
            else if (jptext == "ぴったりだ！\nここにはめる物だったのか！")
            {
                return "正正好好！\n原来是嵌在这里的东西！";
            }
            else if (jptext == "何かあるぞ…\n手紙だ！")
            {
                return "有什么东西…\n是信！";
            }
            else if (jptext == "誰かこの手紙を読むことがあるのだろうか")
            {
                return "会有谁读到这封信吗";
            }
            else if (jptext == "ここは不思議な場所だ…")
            {
                return "这里是个不可思议的地方…";
            }
            else if (jptext == "この先へ進めば\nまた別の異国 の建物がある")
            {
                return "继续前进的话\n还有其他异国风情的建筑物";
            }
            else if (jptext == "この場所について\n何か分かるかもしれない…")
            {
                return "在那里也许能得到些\n关于此处的情报线索…";
            }
            else if (jptext == "ここで行き詰まっているなら")
            {
                return "如果困在了这里的话";
            }
            else if (jptext == "先に進むことを勧める…")
            {
                return "建议接着向前进…";
            }
            else if (jptext == "この先…")
            {
                return "这前面…";
            }
            else if (jptext == "ガレキの向こう側のことか？")
            {
                return "是指瓦砾的对面吗？";
            }
            else if (jptext == "まだ奥に何かあるようだ…")
            {
                return "里面好像还有什么东西…";
            }
            else if (jptext == "何かのチラシのようだ")
            {
                return "像是什么地方的宣传单";
            }
            else if (jptext == "チラシ")
            {
                return "传单";
            }
            else if (jptext == "軍手だ\nこれで尖ったものも触れるぞ")
            {
                return "一双劳动手套\n这样就算尖锐的东西也能触碰了";
            }
            else if (jptext == "軍手")
            {
                return "劳动手套";
            }
            else if (jptext == "何だこれは？\n汚れているな…")
            {
                return "这是什么？\n弄得好脏啊…";
            }
            else if (jptext == "汚れた円盤状の物")
            {
                return "脏脏的圆盘状物品";
            }
            else if (jptext == "素手だと危ないな")
            {
                return "空手的话很危险";
            }
            else if (jptext == "…ん？\n何か図形と文字が書いてあるな…")
            {
                return "…嗯？\n有什么图形和文字写在上面…";
            }
            else if (jptext == "何か図形と文字が書いてあるな…")
            {
                return "有什么图形和文字写在上面…";
            }
            else if (jptext == "何だ？この穴は？")
            {
                return "嗯？这个洞是？";
            }
            else if (jptext == "これで綺麗になった！")
            {
                return "这样就干净了！";
            }
            else if (jptext == "綺麗になった円盤状の物")
            {
                return "变干净的圆盘状物品";
            }
            else if (jptext == "読めないが、\n文字を入力すればいいのか？")
            {
                return "虽然我读不懂，\n但输入文字就行了吧？";
            }
            else if (jptext == "ぴったりだ！")
            {
                return "正正好好！";
            }
            else if (jptext == "中に何かあるな…")
            {
                return "里面有东西…";
            }
            else if (jptext == "これならあの岩を壊せるな！")
            {
                return "这样的话那块岩石也可以破坏掉了！";
            }
            else if (jptext == "つるはし")
            {
                return "鹤嘴镐";
            }
            else if (jptext == "この岩が邪魔で先に行けないな…\n何か岩を砕く物がないか探してみるか")
            {
                return "被这岩石堵住了前进不了…\n找找看有什么能敲碎这岩石的东西";
            }
            else if (jptext == "これで先に進めるな！")
            {
                return "这样就可以前进了！";
            }
            else if (jptext == "これで先に行けるな！")
            {
                return "这样就可以到前面去了";
            }
            else if (jptext == "手紙に書いてあった通り\n本当に別の異国の建物だ…")
            {
                return "和信上写的一样\n真的是别的国家的建筑…";
            }
            else if (jptext == "何かが光っているな…")
            {
                return "有什么在发着光…";
            }
            else if (jptext == "蝶が光っている…\n明るかったのはこの蝶がいたからか")
            {
                return "蝴蝶在发光…\n这么明亮是因为有这蝴蝶吗";
            }
            else if (jptext == "どこかに行ってしまった…")
            {
                return "不知道朝哪里飞走了";
            }
            else if (jptext == "貝が引っ付いて開けられないな…\n何かはがせる物を探してみるか")
            {
                return "贝壳黏在一起打不开…\n找找看有什么能剥下它们的东西";
            }
            else if (jptext == "和英辞書のようだな")
            {
                return "像是日英字典的样子";
            }
            else if (jptext == "和英辞書")
            {
                return "日英字典";
            }
            else if (jptext == "動物の絵が描かれているな")
            {
                return "画着动物的图片";
            }
            else if (jptext == "水が抜けているな")
            {
                return "水漏光了";
            }
            else if (jptext == "ヘラだ")
            {
                return "是小铲子";
            }
            else if (jptext == "ヘラ")
            {
                return "小铲子";
            }
            else if (jptext == "何か入ってるな…")
            {
                return "有什么东西在里面…";
            }
            else if(jptext == "私ははっきりと覚えている")
            {
                return "我很清楚地记得";
            }
            else if (jptext == "ここにたどり着く前…\n大嵐の海…")
            {
                return "到这里之前…\n大暴雨的海上…";
            }
            else if (jptext == "高い波だと一瞬勘違いしたが…")
            {
                return "一瞬间误以为是巨大的浪花但是…";
            }
            else if (jptext == "あれは…")
            {
                return "那是…";
            }
            else if (jptext == "あれはクジラだった…\nそれも異常なほど巨大なクジラだ…")
            {
                return "那是鲸鱼…\n而且是异常巨大的鲸鱼…";
            }
            else if (jptext == "私はそいつに飲まれて\nここに来たんだ…")
            {
                return "我是被它吞下\n来到这里的…";
            }
            else if (jptext == "じゃあここは\nクジラの腹の中だってのか！？")
            {
                return "那么这里是\n鲸鱼的肚子里面吗！？";
            }
            else if (jptext == "どうやって脱出する…？")
            {
                return "那如何才能离开这里…！？";
            }
            else if (jptext == "何か…\n何か…他に情報はないのか")
            {
                return "其他还有什么\n有用的信息线索吗";
            }
            else if (jptext == "とにかく情報が足りない…")
            {
                return "总之信息不足…";
            }
            else if (jptext == "他にも脱出の手がかりとなるものを探すぞ！")
            {
                return "找找其他离开这里的线索吧！";
            }
            else if (jptext == "この音は...！？")
            {
                return "这声音是…！？";
            }
            else if (jptext == "！！！！")
            {
                return "！！！！";
            }
            else if (jptext == "揺れが収まった…\n一旦外に出よう")
            {
                return "晃动停下了…\n先到外面看看吧";
            }
            else if (jptext == "ん？アジアの建物の方で音がしたな\n行ってみるか")
            {
                return "嗯？中国式建筑那边有声音传来\n去看看吧";
            }
            else if (jptext == "これは…アジアのスタンプか？")
            {
                return "这是…中国式的图章吗？";
            }
            else if (jptext == "アジアのスタンプ")
            {
                return "中国式的图章";
            }
            else if (jptext == "上下で分解できたのか")
            {
                return "上下能够拆开啊";
            }
            else if (jptext == "カギみたいだな…")
            {
                return "看上去像是钥匙";
            }
            else if (jptext == "スタンプの下部分")
            {
                return "图章的下半部分";
            }
            else if (jptext == "何か書いてあるが\n読めないな…")
            {
                return "写着什么\n但是看不懂…";
            }
            else if (jptext == "何か音がしたな\nこれでボタンが押せるのか…？")
            {
                return "有什么声音发出来了\n就这样把按钮按下去吗…？";
            }
            else if (jptext == "これで掘ってみるか")
            {
                return "这下就可以试着挖东西了";
            }
            else if (jptext == "スコップ")
            {
                return "铁锹";
            }
            else if (jptext == "綺麗に掘れたな")
            {
                return "漂亮地挖出来了";
            }
            else if (jptext == "もう壊れているが…\n懐中時計のようだ")
            {
                return "是块怀表\n不过已经坏掉了…";
            }
            else if (jptext == "記号が描かれた\n動かない懐中時計")
            {
                return "画着符号的\n停止了的怀表";
            }
            else if (jptext == "ふぅ…土をどかしたぞ！")
            {
                return "呼…把土移开了！";
            }
            else if (jptext == "火かき棒だ\n長いし高いところも届きそうだな")
            {
                return "拨火棍\n很长，能够到高处";
            }
            else if (jptext == "火かき棒")
            {
                return "拨火棍";
            }
            else if (jptext == "和風の箱だ\n中に何か入ってるようだ")
            {
                return "是日式的箱子\n里面有什么东西的样子";
            }
            else if (jptext == "和風の箱")
            {
                return "日式的箱子";
            }
            else if (jptext == "何かが埋まっているが\n掘るものが必要だな")
            {
                return "埋着什么东西\n需要能用来挖掘的东西";
            }
            else if (jptext == "開いた！")
            {
                return "打开了！";
            }
            else if (jptext == "…なるほど")
            {
                return "…原来如此";
            }
            else if (jptext == "どうやら外とつながる道…")
            {
                return "似乎是与外界相通的道路…";
            }
            else if (jptext == "クジラの潮を吹く間欠泉が")
            {
                return "鲸鱼喷水产生的间歇泉";
            }
            else if (jptext == "この生い茂っているツタの\n先にあるみたいだ")
            {
                return "似乎在这个生长茂盛的\n爬山虎的那边";
            }
            else if (jptext == "この情報によれば")
            {
                return "根据这份信息的来看";
            }
            else if (jptext == "今いるここは\nすごく明るい場所だと書かれているが…")
            {
                return "此地应该是个\n相当明亮的地方";
            }
            else if (jptext == "暗い上に\nツタの奥も暗くて先が見えないな…")
            {
                return "然而实际上这里非常昏暗，\n爬山虎的生长方向也很暗，完全看不清";
            }
            else if (jptext == "底の端に穴が空いているな")
            {
                return "底部的边上穿了个洞";
            }
            else if (jptext == "もしかして底が二重になっているのか？")
            {
                return "难道说是有两层底？";
            }
            else if (jptext == "穴に細いものを引っ掛けて\n底を持ち上げることができれば…")
            {
                return "能够用细的东西穿过洞\n把底拉起来的话…";
            }
            else if (jptext == "光る蝶だ")
            {
                return "是发光的蝴蝶";
            }
            else if (jptext == "追いかけてみるか…")
            {
                return "追上去看看吧…";
            }
            else if (jptext == "あんな所に棚が！")
            {
                return "在那种地方有书架！";
            }
            else if (jptext == "中を調べてみるか")
            {
                return "里面调查一下吧";
            }
            else if (jptext == "何かあるな…")
            {
                return "有什么东西…";
            }
            else if (jptext == "これで箱の底を開けられる！")
            {
                return "这样就可以打开箱子底部了！";
            }
            else if (jptext == "かぎ針")
            {
                return "毛衣针";
            }
            else if (jptext == "これは蝶に関してのレポートか！")
            {
                return "这是关于蝴蝶的研究报告！";
            }
            else if (jptext == "細いもので底板を取れれば…")
            {
                return "用细的东西取下底板的话…";
            }
            else if (jptext == "ここには光る蝶がいる")
            {
                return "在这里有发光的蝴蝶";
            }
            else if (jptext == "本来であれば暗いはずの\nこの場所が明るいのは")
            {
                return "本来这里应该很暗的\n这个地方会如此明亮";
            }
            else if (jptext == "あの蝶がいるからだ…")
            {
                return "因为有那蝴蝶在";
            }
            else if (jptext == "場所によって明るさが変わるのは")
            {
                return "根据场所变换明亮度也会变换";
            }
            else if (jptext == "蝶がこの白い花を特に好むためである")
            {
                return "是因为这蝴蝶特别喜欢这种白色的花";
            }
            else if (jptext == "なるほど、クジラの腹の中なのに\n明るいのはそういう訳か…")
            {
                return "原来如此、明明在鲸鱼的肚子中\n这么明亮是因为这个啊…";
            }
            else if (jptext == "ツタの生えていた場所も元々明るい\n場所だと書かれていた…")
            {
                return "那本日记上写着爬山虎生长的地方\n原本也是很明亮的";
            }
            else if (jptext == "ツタの先に蝶の好む花があるのかもな…")
            {
                return "爬山虎的前方说不定也有这种蝴蝶喜欢的花";
            }
            else if (jptext == "ここに来た時に手に入れた小刀は\n無くしてしまったしな…")
            {
                return "来这里时得到的小刀\n被我弄丢了…";
            }
            else if (jptext == "とりあえずツタを切る道具を探すか…")
            {
                return "总之先找个切断爬山虎的工具吧";
            }
            else if (jptext == "光る蝶のレポート")
            {
                return "发光蝴蝶的研究报告";
            }
            else if (jptext == "ツタの先に蝶の好む花があるのかもな…\nとりあえずツタを切る道具を探すか…")
            {
                return "爬山虎的前方也许也有蝴蝶喜欢的花…\n总之先找个切断爬山虎的工具吧";
            }
            else if (jptext == "中に何か入っているな…")
            {
                return "里面有什么东西";
            }
            else if (jptext == "開いた！\n中には…")
            {
                return "打开了！！里面是…";
            }
            else if (jptext == "これでツタを切れるな！")
            {
                return "这下子就能切开爬山虎了！";
            }
            else if (jptext == "明るくなったぞ!")
            {
                return "变得明亮起来了！";
            }
            else if (jptext == "ん！？奥に階段があるな…")
            {
                return "嗯！？里面有台阶…";
            }
            else if (jptext == "この先に間欠泉が…!")
            {
                return "在这前面就是间隙泉啊…";
            }
            else if (jptext == "上が明るい…光る蝶ではないな…")
            {
                return "上面很亮…但不是发光的蝴蝶…";
            }
            else if (jptext == "この上が外か…\nどうにかここから外へ…")
            {
                return "这上面是外面吧…\n怎样从这边到外边…";
            }
            else if (jptext == "こんな所にリュックが…！")
            {
                return "这种地方竟然有只帆布背包…！";
            }
            else if (jptext == "これは…！")
            {
                return "这是…！";
            }
            else if (jptext == "イカダの設計図だ！\nこれでここから脱出できる！")
            {
                return "竹筏的设计图！\n这样就可以从这边出去了！";
            }
            else if (jptext == "もう1枚は…何かの暗号か…？")
            {
                return "还有一张是…某种暗号吗…？";
            }
            else if (jptext == "うわっ！！？")
            {
                return "呜哇！！？";
            }
            else if (jptext == "なんだ！？")
            {
                return "什么！？";
            }
            else if (jptext == "すごい勢いだったな…")
            {
                return "好强烈的气势啊…";
            }
            else if (jptext == "これがクジラの潮吹きってわけか…")
            {
                return "这就是鲸鱼的喷水吗…";
            }
            else if (jptext == "うーん…")
            {
                return "嗯~…";
            }
            else if (jptext == "そうだ！イカダをここに置けば\n\u3000ここから脱出できるんじゃないか！")
            {
                return "对了！把竹筏放在这的话\n不就能够从这里离开了吗！";
            }
            else if (jptext == "物は試しだ！\n\u3000早速イカダの素材を探すぞ！")
            {
                return "万事需要尝试！\n立刻去找竹筏的材料吧！";
            }
            else if (jptext == "何かのメモ")
            {
                return "某种笔记";
            }
            else if (jptext == "和風の風景が\n映っている写真だ")
            {
                return "拍着日式风景的\n照片";
            }
            else if (jptext == "和風の写真")
            {
                return "日式风格照片";
            }
            else if (jptext == "洋風の写真")
            {
                return "西洋风格照片";
            }
            else if (jptext == "アジアの写真")
            {
                return "中式风格照片";
            }
            else if (jptext == "これはオールに使えそうだ！")
            {
                return "这个可以当船桨来用！";
            }
            else if (jptext == "ん？")
            {
                return "嗯？";
            }
            else if (jptext == "写真が上から落ちてきたな…")
            {
                return "照片从上面飘下来了…";
            }
            else if (jptext == "洋風とアジアの風景が\n映っている写真だ")
            {
                return "西洋和中国风景的\n照片";
            }
            else if (jptext == "洋風とアジアの写真")
            {
                return "西洋和中式的照片";
            }
            else if (jptext == "これで写真が3枚…\n丸印が付いている場所に行ってみるか")
            {
                return "这下照片有三张了…\n去画着圈的地方看看吧";
            }
            else if (jptext == "和風と洋風とアジアの写真")
            {
                return "日式、西洋及中式风格的照片";
            }
            else if (jptext == "イカダの土台はこれでいいだろ！")
            {
                return "竹筏的木基这样就好了吧！";
            }
            else if (jptext == "これは支柱にぴったりだな！")
            {
                return "这个非常适合当支柱！";
            }
            else if (jptext == "中には…")
            {
                return "里面是…";
            }
            else if (jptext == "これで滝の上に行ける！")
            {
                return "这样就可以去到瀑布上面了！";
            }
            else if (jptext == "縄梯子")
            {
                return "绳梯";
            }
            else if (jptext == "これで固定できるな！")
            {
                return "这样就可以固定了！";
            }
            else if (jptext == "確か、この上にイカダの材料になる\n物があったはずだが…")
            {
                return "我记得这上面应该有\n能作为竹筏材料的东西";
            }
            else if (jptext == "何か上に行けるものはないか…？")
            {
                return "有什么能让我上去的东西吗……？";
            }
            else if (jptext == "これはまだ帆として使えるな！")
            {
                return "这还可以当作帆来用！";
            }
            else if (jptext == "これでイカダの材料は揃った！\n急いで作らないと！")
            {
                return "这样竹筏的材料就全收集齐了！\n不赶紧做出来的话！";
            }
            else if (jptext == "うお！？くっ、来るのか…！")
            {
                return "哦！？要来了吗…！";
            }
            else if (jptext == "うおぉぉぉぉ！！！！")
            {
                return "呜哦哦哦哦哦！！！！";
            }
            else if (jptext == "開かないようだ")
            {
                return "好像打不开";
            }
            else if (jptext == "届かないな…\n何か長いものを探そう")
            {
                return "够不到啊…\n找找有什么长的东西";
            }
            else if (jptext == "開いたようだ")
            {
                return "似乎打开了";
            }
            else if (jptext == "違うようだ")
            {
                return "好像搞错了";
            }
            else if (jptext == "何も起きないな…")
            {
                return "什么都没有发生…";
            }
            else if (jptext == "暗くて見えないな…")
            {
                return "太暗了什么都看不到…";
            }
            else if (jptext == "何か切るものを探さないと\n開けられないな…")
            {
                return "不找到什么能用来切的东西的话\n打不开呢…";
            }
            else if (jptext == "何か書いてあるな…")
            {
                return "上面写着什么…";
            }
            else if (jptext == "今は必要ないな")
            {
                return "现在还不需要";
            }
            else if (jptext == "反応しないようだな…")
            {
                return "似乎没有反应…";
            }
            else if (jptext == "読めないな…")
            {
                return "看不懂…";
            }
            else if (jptext == "この先には行けないな…")
            {
                return "去不到这前面…";
            }
            else if (jptext == "なんだこれは？")
            {
                return "什么啊这是？";
            }
            else if (jptext == "この先は崖だ…")
            {
                return "这前面是悬崖…";
            }
            else if (jptext == "ガレキが邪魔でこの先にはいけないな")
            {
                return "被瓦砾堵住了前进不了";
            }
            else if (jptext == "何か書いてあるが\n異国の言葉だろうか、読めない…")
            {
                return "有写着什么\n但这是哪国语言啊，我看不懂…";
            }
            else if (jptext == "船長の指示で、必要最小限の荷物と\n宝だけ持って進む事になった")
            {
                return "根据船长的指示，\n我们只带着必要的行李和宝物前进";
            }
            else if (jptext == "ここがどこか分からないが、\n今は像の下に隠してまた後で取りに来よう")
            {
                return "不知道这里是哪里，\n先藏到雕像的下面，之后再回来取";
            }
            else if (jptext == "すごい高さの滝だ…\n池は澄んでて綺麗だ")
            {
                return "非常高的瀑布…\n池水很清澈漂亮";
            }
            else if (jptext == "何かの看板だ\nだが、読めない…")
            {
                return "是什么的招牌板，\n但是看不懂…";
            }
            else if (jptext == "郵便受けだ")
            {
                return "是信箱";
            }
            else if (jptext == "何か沈んでいるようだが\nこのままでは取れないな…")
            {
                return "好像有什么东西沉在下面\n但这样子的话取不出来…";
            }
            else if (jptext == "模様のついた破片が散らばっているな\nこのまま触ると危険だ")
            {
                return "有花纹的碎片散落在这里\n直接触碰的话很危险";
            }
            else if (jptext == "中華風のテーブルだな")
            {
                return "中国风的桌子";
            }
            else if (jptext == "何だこの箱は？")
            {
                return "这个箱子是什么？";
            }
            else if (jptext == "看板と何かが埋まっているな")
            {
                return "埋着招牌板和什么东西";
            }
            else if (jptext == "読めそうなのはここだけだ…")
            {
                return "只能读到这里了…";
            }
            else if (jptext == "風見鶏だ")
            {
                return "是只风信鸡";
            }
            else if (jptext == "看板が引っかかってるみたいだ")
            {
                return "宣传版上好像挂着什么东西";
            }
            else if (jptext == "地図が張ってあるな")
            {
                return "这里贴着地图";
            }
            else if (jptext == "何かが書いてあるな…")
            {
                return "上面写着什么…";
            }
            else if (jptext == "何だ、この表は…")
            {
                return "这张表是啥…";
            }
            else if (jptext == "中に何か入っているが\nカギがかかっているな…")
            {
                return "里面装着什么东西\n但是上锁了…";
            }
            else if (jptext == "石碑のような物だが\n読めないな…")
            {
                return "像是石碑一样的东西\n但上面的字我不认识…";
            }
            else if (jptext == "建物の看板だろうか…")
            {
                return "是建筑物的招牌吧…";
            }
            else if (jptext == "ツタがいっぱいだ")
            {
                return "满满一墙爬山虎";
            }
            else if (jptext == "何かあるが、届かないな…")
            {
                return "有什么东西，但是我够不到…";
            }
            else if (jptext == "何かを入れる箱だろうか？")
            {
                return "是放东西的箱子吧？";
            }
            else if (jptext == "貝が剥がれたぞ")
            {
                return "把海贝剥下来了";
            }
            else if (jptext == "何かマークがあるな")
            {
                return "上面有些记号";
            }



            // Reached when no literal matched. The input comes back as it is, so ReplaceTextData
            // leaves such lines unchanged, and a null input stays null.
            return jptext;
        }
    }
}
