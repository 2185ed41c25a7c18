/*
 * Each time it is enabled, activates one of two money objects; 500000 or more, including exactly
 * 500000, selects LotsOfMoney.
 */
using UnityEngine;
using UnityEngine.UI;

public class S45Money : MonoBehaviour
{
    private const int MoneyLimit = 500000;

    [SerializeField]
    private GameObject LittleMoney;

    [SerializeField]
    private GameObject LotsOfMoney;

    private void OnEnable()
    {
        LittleMoney.SetActive(GameManager.State.Jack.Money < MoneyLimit);
        LotsOfMoney.SetActive(GameManager.State.Jack.Money >= MoneyLimit);
    }
}
