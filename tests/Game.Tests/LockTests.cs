using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LockTests : SceneTest
    {
        /// <summary>Sets a serialized field of a private enum type by the value's name, as the inspector would.</summary>
        static void SetEnum(object target, string field, string value)
        {
            var f = target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            f.SetValue(target, Enum.Parse(f.FieldType, value));
        }

        static Cylinder Cylinder(Renderer wheel)
        {
            wheel.material.mainTexture = new Texture { width = 400 };
            var cylinder = Make<Cylinder>();
            SetEnum(cylinder, "looptype", "RighttoLeft");
            Set(cylinder, "contents", 4);
            Set(cylinder, "interval", 0.2f);
            Set(cylinder, "renders", new List<Renderer> { wheel });
            cylinder.gameObject.SetActive(true);
            return cylinder;
        }

        [Fact]
        public void CylinderWrapsAFullTurnBackToTheFirstSymbol()
        {
            var wheel = new GameObject("wheel").AddComponent<SpriteRenderer>();
            var cylinder = Cylinder(wheel);
            for (int i = 0; i < 4; i++)
            {
                cylinder.TexMove(0);
                Engine.Run(0.25f);
            }
            Assert.Equal(0f, wheel.material.mainTextureOffset.x, 3);

            cylinder.TexMove(0);
            Engine.Run(0.25f);
            Assert.Equal(-0.25f, wheel.material.mainTextureOffset.x, 3);
        }
    }
}
