/*
 * Spawns short-lived effects from prefabs chosen by fixed list indexes. World effects come from
 * effects: 0 water, raised 0.3 above the point, 1 harvest, 2 place-down and 3 fully grown, each
 * destroyed after one second. UI effects convert a world point to canvas coordinates and spawn an
 * icon from uiEffects and a text from uiTexts at the same index, 0 biomass, 1 energy and 2 water,
 * as children of levelCanvas. These UI copies are not destroyed here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace objectiveManager {
    public class ParticleManager : MonoBehaviour {
        PlayerControls.PlayerActions playerActions;
        public List<GameObject> effects = new List<GameObject>();
        public List<GameObject> uiEffects = new List<GameObject>();
        public List<GameObject> uiTexts = new List<GameObject>();
        GameObject uiObjectToSpawn;
        GameObject uiTextToSpawn;
        GameObject effectToSpawn;
        public Transform levelCanvas;
        public Transform resourcePosition;
        void Start() {

        }

        // Update is called once per frame
        void Update() {

        }
        public void SpawnWaterParticles(Vector2 targetPos) {
            effectToSpawn = effects[0];
            GameObject temporaryEffect = Instantiate(effectToSpawn, targetPos + new Vector2(0, 0.3f), Quaternion.identity);
            // The delayed Destroy removes the copy after one second whether or not its effect has
            // finished.
            Destroy(temporaryEffect, 1f);
        }
        public void SpawnHarvestParticles(Vector2 targetPos) {
            effectToSpawn = effects[1];
            GameObject temporaryEffect = Instantiate(effectToSpawn, targetPos, Quaternion.identity);
            Destroy(temporaryEffect, 1f);
        }
        public void SpawnPlaceDownParticles(Vector2 targetPos) {
            effectToSpawn = effects[2];
            GameObject temporaryEffect = Instantiate(effectToSpawn, targetPos, Quaternion.identity);
            Destroy(temporaryEffect, 1f);
        }
        public void SpawnFullyGrownParticles(Vector2 targetPos) {
            effectToSpawn = effects[3];
            GameObject temporaryEffect = Instantiate(effectToSpawn, targetPos, Quaternion.identity);
            Destroy(temporaryEffect, 1f);
        }
        public void SpawnBioUIObject(Vector2 targetPos) {
            // The null check covers only the lists themselves; each index used below must be
            // filled in the inspector.
            if (uiEffects !=null && uiTexts !=null) {
                targetPos = WorldToCanvasPosition(levelCanvas.GetComponent<RectTransform>(), Camera.main, targetPos);
                uiObjectToSpawn = uiEffects[0];
                GameObject partObject = Instantiate(uiObjectToSpawn, targetPos, Quaternion.identity, levelCanvas);
                partObject.transform.position = targetPos;
                uiTextToSpawn = uiTexts[0];
                // The text copy is placed at the same canvas point as the icon.
                GameObject textObject = Instantiate(uiTextToSpawn, targetPos, Quaternion.identity, levelCanvas);
                textObject.transform.position = targetPos;
            }

        }
        public void SpawnEnergyUIObject(Vector2 targetPos) {
            if (uiEffects != null && uiTexts != null) {
                targetPos = WorldToCanvasPosition(levelCanvas.GetComponent<RectTransform>(), Camera.main, targetPos);
                uiObjectToSpawn = uiEffects[1];
                GameObject partObject = Instantiate(uiObjectToSpawn, targetPos, Quaternion.identity, levelCanvas);
                partObject.transform.position = targetPos;
                uiTextToSpawn = uiTexts[1];
                GameObject textObject = Instantiate(uiTextToSpawn, targetPos, Quaternion.identity, levelCanvas);
                textObject.transform.position = targetPos;

            }
        }
        public void SpawnWaterUIObject(Vector2 targetPos) {
            if (uiEffects != null && uiTexts != null) {
                
            targetPos = WorldToCanvasPosition(levelCanvas.GetComponent<RectTransform>(), Camera.main, targetPos);
                uiObjectToSpawn = uiEffects[2];
                GameObject partObject = Instantiate(uiObjectToSpawn, targetPos, Quaternion.identity, levelCanvas);
                partObject.transform.position = targetPos;
                uiTextToSpawn = uiTexts[2];
                GameObject textObject = Instantiate(uiTextToSpawn, targetPos, Quaternion.identity, levelCanvas);
                textObject.transform.position = targetPos;
            }
        }
        /// <summary>
        /// Scales the 0 to 1 viewport point by the canvas size and drops the viewport z. A point at
        /// viewport (0.5, 0.25) on a 1920 by 1080 canvas gives (960, 270).
        /// </summary>
        private Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position) {
            Vector2 temp = camera.WorldToViewportPoint(position);
            temp.x *= canvas.sizeDelta.x;
            temp.y *= canvas.sizeDelta.y;
            return temp;
        }
    }
}
