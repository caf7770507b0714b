/*
 * Lists eleven cake item kinds, numbered 0 to 10 in declaration order.
 */
using UnityEngine;

public enum CakeItemsEnum
{
    Merisoara,
    Afina,
    Aluna,
    Capsuna,
    Mura,
    Zmeura,
    Lapte,
    Oua,
    Ciocolata,
    Zahar,
    Faina
}
