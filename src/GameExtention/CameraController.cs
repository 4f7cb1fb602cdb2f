/*
 * Holds the background and upper-left cameras plus an Animator, coordinates their setup, and keeps
 * the background overlay in step with the menu and the sub camera. Missing camera references are
 * filled from children in Awake, and Init then runs each camera's own Init, which leaves the sub
 * camera inactive. MenuActive decides overlay visibility from whether the sub camera is active.
 * Finished animations are relayed to OnAnimaFinish subscribers as a state tag.
 */
using UnityEngine;
using EscapeSystem;

namespace GameExtention
{
    public class CameraController : MonoBehaviour
    {
        private float rote_value = 0f;
    	
        /// <summary>
        /// 背景に映すカメラ
        /// </summary>
        [SerializeField]
        private BgCamera stage_cam;

        /// <summary>
        /// 左上のアイテムに映すカメラ
        /// </summary>
        [SerializeField]
        private UpCamera sub_cam;

        /// <summary>
        /// 3Dアイテムカメラのオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject option3d;

    	
        public delegate void AnimaFinish(string statetag);
    	
        public event AnimaFinish OnAnimaFinish;

        [SerializeField]
        private Animator camera_anima;

    	private int stagecam_count;
    	
    	private bool isbgcameragauss;

        public BgCamera GetBgCamera
        {
            get
            {
                return this.stage_cam;
            }
        }

        public UpCamera GetUpCamera
        {
            get
            {
                return this.sub_cam;
            }
        }

        public bool IsBgCamera
        {
            get
            {
                return this.GetBgCamera.IsActive;
            }
            set
            {
                this.GetBgCamera.IsActive = value;
            }
        }

        public bool IsUpCamera
        {
            get
            {
                return this.GetUpCamera.IsActive;
            }
            set
            {
                this.GetUpCamera.IsActive = value;
            }
        }

        private void Awake()
        {
            // Children are searched only when a reference is unset, so Inspector assignments take
            // precedence.
            if (this.stage_cam == null || this.sub_cam == null)
            {
                this.EditorInit();
            }
        }

        public void EditorInit()
        {
            // The true argument includes inactive children, so cameras disabled in the scene are
            // still found.
            this.stage_cam = this.transform.GetComponentInChildren<BgCamera>(true);
            this.sub_cam = this.transform.GetComponentInChildren<UpCamera>(true);
        }

        public void Init()
        {
        	this.stage_cam.Init();
        	this.sub_cam.Init();
        }

        public void MenuActive(bool isactive)
        {
            // Opening the menu with the sub camera showing: the gated setter turns the overlay
            // off, then IsUpEffectObj forces it on even when bgeffect is OFF. Without the sub
            // camera the overlay is shown only if bgeffect allows it.
            if (isactive)
            {
                if (this.sub_cam.IsActive)
                {
                    this.stage_cam.IsUpEffect = false;
                    this.stage_cam.IsUpEffectObj = true;
                }
                else
                {
                    this.stage_cam.IsUpEffect = true;
                }
            }
            else
            {
                // Closing the menu leaves the overlay on only while the sub camera is active,
                // still subject to the bgeffect gate.
                if (this.sub_cam.IsActive)
                {
                    this.stage_cam.IsUpEffect = true;
                }
                else
                {
                    this.stage_cam.IsUpEffect = false;
                }
            }
        }

        public void AnimationPlay(string statename)
        {
            this.camera_anima.Play(statename);
        }

        private void AnimationFinish(string statetag)
        {
            if (this.OnAnimaFinish != null)
            {
                this.OnAnimaFinish(statetag);
            }
        }
    }
}
