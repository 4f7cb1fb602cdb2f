using System.Collections.Generic;
namespace UI
{
    public class UIMenuNumber : UnityEngine.MonoBehaviour, IUIObject
    {

        [UnityEngine.SerializeField]
        private List<UISprite>      stageids;

        public void Init(BaseGameManager _manager)
        {
            // The id is padded to two digits before the characters are split. For example, stage 7
            // becomes "07". Ids of 100 or more give three characters and only the first two are
            // read.
            int nowstageid = SceneMerge.GetActiveSceneID();
            string stageid = nowstageid.ToString("d2");
            
            int ten = 0;
            int one = 0;

            // Index 1 is the last digit and goes into one, and index 0 goes into ten. So for "07",
            // ten=0 and one=7. stageids[0] then shows the last digit.
            int.TryParse(stageid[1].ToString(), out one);
            int.TryParse(stageid[0].ToString(), out ten);
            
            // Each digit is padded again to make the sprite name, so a digit of 7 gives
            // "menu_number_07".
            stageids[0].spriteName = SpriteName(one.ToString("d2"));
            stageids[1].spriteName = SpriteName(ten.ToString("d2"));
        }

        private string SpriteName(string spritename)
        {
            return PublicMethod.StringBuild("menu_number_", spritename);
        }
    }
}
