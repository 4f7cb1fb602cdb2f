/*
 * Tests whether a 2D point lies inside a Bounds using only its x and y extents, edges included; z
 * is ignored.
 */
using UnityEngine;

namespace EscapeSystem
{
	//Boundsの追加機能
    public static class BoundsExtention
    {
        public static bool Point2DContains(this Bounds self,Vector2 point)
        {
            if(self.max.x >=  point.x && self.min.x <= point.x &&
               self.max.y >= point.y && self.min.y <= point.y) 
            {
                return true;
            }
            return false;
        }
    }
}
