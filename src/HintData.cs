/*
 * Asset holding two hints and an answer, each a resource path plus lines of text.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintData : ScriptableObject
{
    [SerializeField]
    private HintObject hint1;
    [SerializeField]
    private HintObject hint2;
    [SerializeField]
    private HintObject answer;

    public HintObject Hint1
    {
        get { return this.hint1; }
    }

    public HintObject Hint2
    {
        get { return this.hint2; }
    }

    public HintObject Answer
    {
        get { return this.answer; }
    }

    [System.Serializable]
    public class HintObject
    {
        
        [SerializeField]
        private string path;
        [SerializeField]
        public List<string> text = new List<string>();

        /// <summary>
        /// Indexing is one-based: index 1 returns the first line, while 0, negatives or values past
        /// the count return None; e.g. with 2 lines, 3 gives None.
        /// </summary>
        public string this[int index]
        {
            get
            {
                if(this.text.Count >= index && index > 0)
                {
                    return this.text[index - 1];
                }
                return "None";
            }
        }

        public string Path
        {
            get { return this.path;}
        }
    }
}
