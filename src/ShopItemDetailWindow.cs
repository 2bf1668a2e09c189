using UnityEngine;

//Marks an open shop item detail window
public class ShopItemDetailWindow : MonoBehaviour
{
}
