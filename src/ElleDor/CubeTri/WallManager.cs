/*
 * Drives one track tile through its life. On Start it drops in from above while growing from zero
 * scale. GameManager calls Activate on the tile chosen to hold a gate, and Activate picks one of
 * three outcomes with equal chance and then shows and tints the matching gate child. PlayerManager
 * reads getColor or getForm when it enters the gate and calls ColorizeGate on a match. Once the
 * player has stepped past, GameManager calls AnimateWallOut, whose end callback destroys the tile.
 */
using UnityEngine;
using ElleDor.EasyEasing;

namespace ElleDor.CubeTri
{
    /// <summary>
    /// Class for wall behavior
    /// called from Player when player pass by
    /// </summary>
    public class WallManager : ManagerBase
    {
        /// <summary>
        /// Set only in Activate; tiles never activated keep each enum's default value.
        /// </summary>
        private COLOR wallColor;
        private FORM wallForm;

        void Start()
        {
            // using EasyEasing animate wall position
            AnimateWallIn();
        }

        /// <summary>
        /// activate exactly one gate
        /// use object childs cubeGate, sphereGate and tetraGate
        /// choice from random value
        /// </summary>
        public void Activate()
        {
            // Instantiate names clones after their prefab with "(Clone)" appended, so only tiles
            // from a prefab whose name contains this text get a gate.
            if (transform.name.Contains("wallObject"))
            {
                if (gameManager.getColorGame())
                {
                    // Random.Range with ints excludes the maximum, giving 0 to 299 in three bands
                    // of 100. For example, 150 falls in the second band and gives green.
                    int random = Random.Range(0, 300);

                    if (random < 100)
                    {
                        wallColor = COLOR.red;
                    }
                    else if (random < 200)
                    {
                        wallColor = COLOR.green;
                    }
                    else
                    {
                        wallColor = COLOR.blue;
                    }
                    // Colour mode always uses the cube gate and changes only its tint.
                    transform.FindChild("cubeGate").gameObject.SetActive(true);
                    transform.FindChild("cubeGate").GetComponent<Renderer>().material.color = gameManager.getColor((int)wallColor);
                }
                else
                {
                    // Form mode picks the shape and tints cube, sphere and tetra with palette
                    // entries 0, 1 and 2, so the palette needs at least three colours.
                    int random = Random.Range(0, 300);

                    if (random < 100)
                    {
                        wallForm = FORM.cube;
                        transform.FindChild("cubeGate").gameObject.SetActive(true);
                        transform.FindChild("cubeGate").GetComponent<Renderer>().material.color = gameManager.getColor(0);
                    }
                    else if (random < 200)
                    {
                        wallForm = FORM.sphere;
                        transform.FindChild("sphereGate").gameObject.SetActive(true);
                        transform.FindChild("sphereGate").GetComponent<Renderer>().material.color = gameManager.getColor(1);
                    }
                    else
                    {
                        wallForm = FORM.tetra;
                        transform.FindChild("tetraGate").gameObject.SetActive(true);
                        transform.FindChild("tetraGate").GetComponent<Renderer>().material.color = gameManager.getColor(2);
                    }
                }
            }
        }

        /// <summary>
        /// color already passed checked gate 
        /// </summary>
        public void ColorizeGate()
        {
            // Repaints the gate the player passed with the checked colour: always the cube gate in
            // colour mode, and in form mode the gate matching wallForm.
            if (gameManager.getColorGame())
            {
                transform.FindChild("cubeGate").GetComponent<Renderer>().material.color = gameManager.getCheckedColor();
            }
            else
            {
                if (wallForm == FORM.cube)
                {
                    transform.FindChild("cubeGate").GetComponent<Renderer>().material.color = gameManager.getCheckedColor();
                }
                if (wallForm == FORM.sphere)
                {
                    transform.FindChild("sphereGate").GetComponent<Renderer>().material.color = gameManager.getCheckedColor();
                }
                if (wallForm == FORM.tetra)
                {
                    transform.FindChild("tetraGate").GetComponent<Renderer>().material.color = gameManager.getCheckedColor();
                }
            }
        }

        /// <summary>
        /// start scale up and moving animation
        /// called when this wall starts
        /// </summary>
        public void AnimateWallIn()
        {
            // Raises the tile 2 units and zeroes its scale. The move tween targets the raised
            // position minus 2, which is its original spot, and both 0.3-second tweens run side by
            // side.
            transform.localScale = Vector3.zero;
            transform.position = transform.position + new Vector3(0, 2, 0);
            easyEasing.MoveTo(gameObject, easyEasing.Params(                    // drops small object into place when created
                  "easeType", "easeInExpo",
                   "position", transform.position + new Vector3(0, -2, 0),
                   "duration", 0.3f
               ));
            easyEasing.ScaleTo(gameObject, easyEasing.Params(                    // tweens small object up when created
                  "easeType", "easeInExpo",
                   "scale", new Vector3(1, 1, 1),
                   "duration", 0.3f
               ));
        }

        /// <summary>
        /// do end scale down and move down
        /// </summary>
        public void AnimateWallOut()
        {
            // Sinks 2 units while shrinking to 0.1. Only the scale tween carries the completion
            // callback, and both tweens last 0.3 seconds.
            easyEasing.MoveTo(gameObject, easyEasing.Params(                    // tweens object down when passed
                  "easeType", "easeInExpo",
                   "position", transform.position + new Vector3(0, -2, 0),
                   "duration",  0.3f
               ));
            easyEasing.ScaleTo(gameObject, easyEasing.Params(                    // shrinks object when passed
                  "easeType", "easeInExpo",
                   "scale", new Vector3(0.1f, 0.1f, 0.1f),
                   "duration", 0.3f,
                  "onComplete", "OnMoveComplete",
                  "onCompleteTarget", this.gameObject
               ));
        }

        /// <summary>
        /// Called by name through the easing completion callback; removes the tile from the scene.
        /// </summary>
        public void OnMoveComplete()
        {
            Destroy(gameObject);
        }

        public COLOR getColor()
        {
            return wallColor;
        }

        public FORM getForm()
        {
            return wallForm;
        }
    }
}
