/*
 * Controls the player avatar. It keeps the current colour and form, shows one of three child
 * models found by name, tints them from GameManager's palette, and judges each gate the player
 * passes through. GameManager calls resetPlayer on replay, then Activate when play starts, and
 * then animates the avatar down to getStartPosition. Each tap or right swipe leads GameManager to
 * call setPlayerColor or setPlayerForm. OnTriggerEnter compares the avatar with the wall's colour
 * or form, depending on the game mode, and then either scores or ends the game.
 */
using UnityEngine;

namespace ElleDor.CubeTri
{
    /// <summary>
    /// Player Behavior class
    /// </summary>
    public class PlayerManager : ManagerBase
    {
        // actual player color / form
        private COLOR playerColor;
        private FORM playerForm;

        // start position
        private Vector3 startPosition = new Vector3(0, 0.7f, 0);

        /// <summary>
        /// colorMode still holds its field default of true here, so the first reset tints the cube
        /// with the palette entry for red.
        /// </summary>
        void Awake()
        {
            resetPlayer();
        }

        /// <summary>
        /// Player activation
        /// Set red color/cube on start
        /// </summary>
        public void Activate()
        {
            // Matches the starting values GameManager gives actColor and actForm, so the player's
            // first cycle steps both from the same point.
            playerColor = COLOR.red;
            playerForm = FORM.cube;

            // In form mode all three models share one tint, so only their shape tells them apart.
            if (gameManager.getColorGame())
            {
                transform.FindChild("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
            }
            else
            {
                transform.FindChild("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
                transform.FindChild("PlayerAvatarSphere").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
                transform.FindChild("PlayerAvatarTetra").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
            }

            // Starts the avatar 3 units above startPosition; OnPlayClicked then bounces it down to
            // startPosition over 0.5 seconds.
            transform.position = startPosition + new Vector3(0, 3, 0);
            // Only the cube is shown at start, which agrees with playerForm being cube.
            transform.FindChild("PlayerAvatarCube").gameObject.SetActive(true);
        }

        /// <summary>
        /// Reset player to start position and to default modele
        /// set player to red or cube
        /// </summary>
        public void resetPlayer()
        {
            // Hides every model, so the avatar stays invisible in the menu until Activate shows
            // the cube.
            transform.FindChild("PlayerAvatarCube").gameObject.SetActive(false);
            transform.FindChild("PlayerAvatarSphere").gameObject.SetActive(false);
            transform.FindChild("PlayerAvatarTetra").gameObject.SetActive(false);

            transform.position = startPosition;
            playerColor = COLOR.red;
            playerForm = FORM.cube;

            if (gameManager.getColorGame())
            {
                transform.FindChild("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
            }
            else
            {
                transform.FindChild("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
                transform.FindChild("PlayerAvatarSphere").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
                transform.FindChild("PlayerAvatarTetra").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
            }
        }

        /// <summary>
        /// Get start position of player
        /// </summary>
        /// <returns>Vector3 coordinates of start position</returns>
        public Vector3 getStartPosition()
        {
            return startPosition;
        }

        /// <summary>
        /// Change player color
        /// </summary>
        /// <param name="color">New player color</param>
        public void setPlayerColor(COLOR color)
        {
            // Colour mode only ever shows the cube, so only the cube's material is retinted.
            transform.FindChild("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getColor((int)color);
            playerColor = color;
        }

        /// <summary>
        /// Change player form
        /// </summary>
        /// <param name="form">New player form</param>
        public void setPlayerForm(FORM form)
        {
            // Hides all three models first, so exactly the model for the new form stays visible.
            transform.FindChild("PlayerAvatarCube").gameObject.SetActive(false);
            transform.FindChild("PlayerAvatarSphere").gameObject.SetActive(false);
            transform.FindChild("PlayerAvatarTetra").gameObject.SetActive(false);

            if (form == FORM.cube)
            {
                transform.FindChild("PlayerAvatarCube").gameObject.SetActive(true);
            }
            if (form == FORM.sphere)
            {
                transform.FindChild("PlayerAvatarSphere").gameObject.SetActive(true);
            }
            if (form == FORM.tetra)
            {
                transform.FindChild("PlayerAvatarTetra").gameObject.SetActive(true);
            }
            playerForm = form;
        }

        /// <summary>
        /// collision detect method
        /// check color collision
        /// score adding or game over
        /// </summary>
        /// <param name="collider">trigger collider of player</param>
        public void OnTriggerEnter(Collider collider)
        {
            // In colour mode the wall's COLOR is compared and in form mode its FORM; for example,
            // a red player hitting a green gate leaves isSame false.
            bool isSame = false;
            if (gameManager.getColorGame())
            {
                if (playerColor == collider.GetComponentInParent<WallManager>().getColor())
                {
                    isSame = true;
                }
            }
            else
            {
                if (playerForm == collider.GetComponentInParent<WallManager>().getForm())
                {
                    isSame = true;
                }
            }
            // A match plays the move sound, adds a point and recolours the gate to the checked
            // colour. A mismatch calls gameOver, which stops further steps because
            // OnPlayerMoveComplete only continues in the game state.
            if (isSame)
            {
                soundManager.playMoveSound();
                scoreManager.addScore();
                collider.GetComponentInParent<WallManager>().ColorizeGate();
            }
            else
            {
                gameManager.gameOver();
            }
        }
    }

}
