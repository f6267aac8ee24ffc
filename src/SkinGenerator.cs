/*
 * Sets up Spine skeleton skins for players and builds PlayerSkin objects whose face comes from a
 * per-race head set.
 */
using UnityEngine;

public class SkinGenerator : MonoBehaviour {

    protected string[] slots = new string[]{
       "glowa", "reka_bram_p", "reka_bram_l" 
    };
    public HeadsArray[] heads;
    public GameObject playerSkinPrefab;
    protected string[] skinType = new string[]{
        "default", "przod_bram_pusty"
    };
    public PlayerSkin[] goalKeeperSkins;
    protected Color transparentColor = new Color(0, 0, 0, 0);
    public PlayerSkin generateSkin(SkeletonAnimation skelAnim, RaceType race, bool isGoalKeeper, bool randomHair = true)
    {
        // Skin name index 1 is used for goalkeepers and index 0 for everyone else.
        setSkin(skelAnim, skinType[isGoalKeeper ? 1 : 0]);
        PlayerSkin pSkin = Instantiate(playerSkinPrefab).GetComponent<PlayerSkin>();
        // RaceType's integer value indexes heads, so heads needs one entry per race used.
        HeadsArray headSkins = heads[(int)race];
        if(randomHair){
            pSkin.face = headSkins.getRandomSkin();    
        }else{
            pSkin.face = headSkins.getDefaultSkin();
        }
        return pSkin;
    }

    public PlayerSkin getGoalKeeperSkin(int index){
        return goalKeeperSkins[index];
    }

    protected ElementSkin getRandom(ElementSkin[] skins)
    {
        // Min keeps the index in range when Random.value returns exactly 1.
        int index = (int)Mathf.Min(Random.value*skins.Length, skins.Length - 1);
        return skins[index];
    }

	public void setSkin(SkeletonAnimation skelAnim, string sk){
		skelAnim.skeleton.SetSkin (sk);
		skelAnim.skeleton.SetSlotsToSetupPose ();
        for(int i =0; i < slots.Length;i++){
            Spine.Slot slot = skelAnim.skeleton.FindSlot(slots[i]); 
            // Alpha 0 hides each listed slot; this comes after SetSlotsToSetupPose, which would
            // otherwise restore the setup colours.
            slot.SetColor ( transparentColor); 
        }
	}

}
