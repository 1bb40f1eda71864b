/*
 * Supplies fixed strings through parameterless static accessors, each of which returns lrk[i] for
 * its own index i and calls lrl with that same index, an offset and a length only while the slot
 * is still null. lrl looks the index up in the lrj dictionary, throws InvalidOperationException
 * when the key is absent or the text's Length differs from the length passed, and otherwise stores
 * the text in lrk so later calls become a plain array read. lrk and lrj are the only shared state;
 * both are static readonly fields filled by their initializers before any accessor can run, so
 * callers need no setup and no call order. The offsets form two back-to-back runs, one starting at
 * 96652 for indexes 3380 to 3685 and one starting at 0 for indexes 7 to 3375, where each offset is
 * the previous offset plus the previous length.
 */
namespace k{
internal partial class zv
{

    /// <summary>
    /// qrt opens the run of indexes 3380 to 3685, whose offsets start at 96652. Each later offset
    /// in this run is the previous offset plus the previous length, so qru's 96679 is 96652 + 27.
    /// Inserting an accessor in the middle of the run means shifting every later offset by the new
    /// length to keep that rule.
    /// </summary>
    public static string qrt()
    {
        // The ?? reaches lrl only while lrk[3380] is null. Once lrl has stored a string there,
        // every later call is a single array read, with no dictionary lookup and no length check.
        return lrk[3380] ?? lrl(3380, 96652, 27);
    }

    /// <summary>
    /// Offset 96679 is qrt's 96652 plus its length 27. The lookup in lrl goes by index 3381 alone,
    /// and the offset appears only in the exception text, where it helps place the entry in the
    /// run.
    /// </summary>
    public static string qru()
    {
        return lrk[3381] ?? lrl(3381, 96679, 6);
    }

    /// <summary>
    /// Length 37 is compared with the dictionary text's Length, which counts UTF-16 code units. A
    /// character outside the basic plane would therefore count as two.
    /// </summary>
    public static string qrv()
    {
        return lrk[3382] ?? lrl(3382, 96685, 37);
    }

    /// <summary>
    /// Index 3383 has the entry "ToggleState" in lrj. Its 11 characters match the length 11 passed
    /// here, so the first call stores it in lrk[3383] and returns it.
    /// </summary>
    public static string qrw()
    {
        return lrk[3383] ?? lrl(3383, 96722, 11);
    }

    /// <summary>
    /// Index 3384 follows 3383 with no gap, and offset 96733 is 96722 + 11, the length checked for
    /// qrw. Index and offset advance together through this stretch.
    /// </summary>
    public static string qrx()
    {
        return lrk[3384] ?? lrl(3384, 96733, 7);
    }

    public static string qry()
    {
        return lrk[3385] ?? lrl(3385, 96740, 7);
    }

    public static string qrz()
    {
        return lrk[3386] ?? lrl(3386, 96747, 10);
    }

    public static string qsa()
    {
        return lrk[3387] ?? lrl(3387, 96757, 10);
    }

    public static string qsb()
    {
        return lrk[3388] ?? lrl(3388, 96767, 6);
    }

    public static string qsc()
    {
        return lrk[3389] ?? lrl(3389, 96773, 5);
    }

    /// <summary>
    /// The length 5 is a hard check. lrl throws InvalidOperationException on the first call unless
    /// the text stored for index 3390 is exactly five characters long.
    /// </summary>
    public static string qsd()
    {
        return lrk[3390] ?? lrl(3390, 96778, 5);
    }

    public static string qse()
    {
        return lrk[3391] ?? lrl(3391, 96783, 12);
    }

    public static string qsf()
    {
        return lrk[3392] ?? lrl(3392, 96795, 12);
    }

    /// <summary>
    /// Offset 96807 is qsf's 96795 plus 12. With length 26, the next offset is 96833, which is what
    /// qsh passes.
    /// </summary>
    public static string qsg()
    {
        return lrk[3393] ?? lrl(3393, 96807, 26);
    }

    public static string qsh()
    {
        return lrk[3394] ?? lrl(3394, 96833, 18);
    }

    public static string qsi()
    {
        return lrk[3395] ?? lrl(3395, 96851, 4);
    }

    public static string qsj()
    {
        return lrk[3396] ?? lrl(3396, 96855, 9);
    }

    public static string qsk()
    {
        return lrk[3397] ?? lrl(3397, 96864, 26);
    }

    public static string qsl()
    {
        return lrk[3398] ?? lrl(3398, 96890, 6);
    }

    public static string qsm()
    {
        return lrk[3399] ?? lrl(3399, 96896, 15);
    }

    /// <summary>
    /// Index 3400 is 20 slots into this run (3400 - 3380). Its offset 96911 equals 96652 plus the
    /// 259 characters of the twenty lengths before it.
    /// </summary>
    public static string qsn()
    {
        return lrk[3400] ?? lrl(3400, 96911, 3);
    }

    public static string qso()
    {
        return lrk[3401] ?? lrl(3401, 96914, 7);
    }

    public static string qsp()
    {
        return lrk[3402] ?? lrl(3402, 96921, 4);
    }

    public static string qsq()
    {
        return lrk[3403] ?? lrl(3403, 96925, 12);
    }

    public static string qsr()
    {
        return lrk[3404] ?? lrl(3404, 96937, 23);
    }

    public static string qss()
    {
        return lrk[3405] ?? lrl(3405, 96960, 3);
    }

    /// <summary>
    /// A length of 2 moves the running offset from 96963 to 96965, which is where qsu starts.
    /// </summary>
    public static string qst()
    {
        return lrk[3406] ?? lrl(3406, 96963, 2);
    }

    public static string qsu()
    {
        return lrk[3407] ?? lrl(3407, 96965, 5);
    }

    public static string qsv()
    {
        return lrk[3408] ?? lrl(3408, 96970, 32);
    }

    public static string qsw()
    {
        return lrk[3409] ?? lrl(3409, 97002, 41);
    }

    /// <summary>
    /// qsw and qsx move the offset from 97002 to 97086 in two steps: 97002 + 41 = 97043, then 97043
    /// + 43 = 97086.
    /// </summary>
    public static string qsx()
    {
        return lrk[3410] ?? lrl(3410, 97043, 43);
    }

    public static string qsy()
    {
        return lrk[3411] ?? lrl(3411, 97086, 27);
    }

    public static string qsz()
    {
        return lrk[3412] ?? lrl(3412, 97113, 16);
    }

    /// <summary>
    /// Length 112 is one of the two lengths over 100 in this run, next to qwu's 113. It carries the
    /// offset from 97129 to qtb's 97241. lrl compares the text's Length with 112 exactly, so
    /// changing that text's length also means changing this number.
    /// </summary>
    public static string qta()
    {
        return lrk[3413] ?? lrl(3413, 97129, 112);
    }

    public static string qtb()
    {
        return lrk[3414] ?? lrl(3414, 97241, 14);
    }

    public static string qtc()
    {
        return lrk[3415] ?? lrl(3415, 97255, 3);
    }

    public static string qtd()
    {
        return lrk[3416] ?? lrl(3416, 97258, 8);
    }

    public static string qte()
    {
        return lrk[3417] ?? lrl(3417, 97266, 12);
    }

    public static string qtf()
    {
        return lrk[3418] ?? lrl(3418, 97278, 14);
    }

    public static string qtg()
    {
        return lrk[3419] ?? lrl(3419, 97292, 8);
    }

    public static string qth()
    {
        return lrk[3420] ?? lrl(3420, 97300, 13);
    }

    public static string qti()
    {
        return lrk[3421] ?? lrl(3421, 97313, 15);
    }

    /// <summary>
    /// Index 3422 maps to "Code" in lrj, four characters, matching length 4. The lrj entries from
    /// here run without a gap up to index 3445, which qug reads.
    /// </summary>
    public static string qtj()
    {
        return lrk[3422] ?? lrl(3422, 97328, 4);
    }

    /// <summary>
    /// "LoadingCatalog" is 7 + 7 = 14 characters, the length passed. Offset 97332 is qtj's 97328
    /// plus 4.
    /// </summary>
    public static string qtk()
    {
        return lrk[3423] ?? lrl(3423, 97332, 14);
    }

    /// <summary>
    /// "NothingOnSale" counts 7 + 2 + 4 = 13 characters, so the check passes and lrk[3424] keeps
    /// the string for every later call.
    /// </summary>
    public static string qtl()
    {
        return lrk[3424] ?? lrl(3424, 97346, 13);
    }

    public static string qtm()
    {
        return lrk[3425] ?? lrl(3425, 97359, 7);
    }

    public static string qtn()
    {
        return lrk[3426] ?? lrl(3426, 97366, 7);
    }

    public static string qto()
    {
        return lrk[3427] ?? lrl(3427, 97373, 5);
    }

    public static string qtp()
    {
        return lrk[3428] ?? lrl(3428, 97378, 8);
    }

    /// <summary>
    /// qtp, qtq and qtr all pass length 8 ("HasQuote", "Subtotal", "Discount"), so their offsets
    /// step by eight: 97378, 97386, 97394.
    /// </summary>
    public static string qtq()
    {
        return lrk[3429] ?? lrl(3429, 97386, 8);
    }

    public static string qtr()
    {
        return lrk[3430] ?? lrl(3430, 97394, 8);
    }

    /// <summary>
    /// "HasDiscount" is 3 + 8 = 11 characters. lrl returns the dictionary text as it is, so
    /// changing its spelling in lrj changes what every caller of qts receives, and changing its
    /// length also requires changing the 11 here.
    /// </summary>
    public static string qts()
    {
        return lrk[3431] ?? lrl(3431, 97402, 11);
    }

    public static string qtt()
    {
        return lrk[3432] ?? lrl(3432, 97413, 5);
    }

    public static string qtu()
    {
        return lrk[3433] ?? lrl(3433, 97418, 10);
    }

    public static string qtv()
    {
        return lrk[3434] ?? lrl(3434, 97428, 13);
    }

    public static string qtw()
    {
        return lrk[3435] ?? lrl(3435, 97441, 11);
    }

    public static string qtx()
    {
        return lrk[3436] ?? lrl(3436, 97452, 14);
    }

    public static string qty()
    {
        return lrk[3437] ?? lrl(3437, 97466, 6);
    }

    public static string qtz()
    {
        return lrk[3438] ?? lrl(3438, 97472, 5);
    }

    /// <summary>
    /// "QuantityEnabled" is 8 + 7 = 15 characters, matching the length. 97477 + 15 gives 97492, the
    /// offset of qub.
    /// </summary>
    public static string qua()
    {
        return lrk[3439] ?? lrl(3439, 97477, 15);
    }

    public static string qub()
    {
        return lrk[3440] ?? lrl(3440, 97492, 9);
    }

    public static string quc()
    {
        return lrk[3441] ?? lrl(3441, 97501, 8);
    }

    public static string qud()
    {
        return lrk[3442] ?? lrl(3442, 97509, 7);
    }

    /// <summary>
    /// "plan-unlocked" counts its hyphen: 4 + 1 + 8 = 13, the length passed here. A text edit that
    /// drops the hyphen would make lrl throw on the first call, because 12 differs from 13.
    /// </summary>
    public static string que()
    {
        return lrk[3443] ?? lrl(3443, 97516, 13);
    }

    public static string quf()
    {
        return lrk[3444] ?? lrl(3444, 97529, 7);
    }

    /// <summary>
    /// "not-better" at index 3445 is 10 characters. It is the last index of the consecutive lrj
    /// block that began at qtj's 3422, and 97536 + 10 = 97546 is quh's offset.
    /// </summary>
    public static string qug()
    {
        return lrk[3445] ?? lrl(3445, 97536, 10);
    }

    public static string quh()
    {
        return lrk[3446] ?? lrl(3446, 97546, 9);
    }

    public static string qui()
    {
        return lrk[3447] ?? lrl(3447, 97555, 6);
    }

    public static string quj()
    {
        return lrk[3448] ?? lrl(3448, 97561, 7);
    }

    public static string quk()
    {
        return lrk[3449] ?? lrl(3449, 97568, 7);
    }

    public static string qul()
    {
        return lrk[3450] ?? lrl(3450, 97575, 12);
    }

    public static string qum()
    {
        return lrk[3451] ?? lrl(3451, 97587, 17);
    }

    public static string qun()
    {
        return lrk[3452] ?? lrl(3452, 97604, 13);
    }

    public static string quo()
    {
        return lrk[3453] ?? lrl(3453, 97617, 5);
    }

    public static string qup()
    {
        return lrk[3454] ?? lrl(3454, 97622, 20);
    }

    public static string quq()
    {
        return lrk[3455] ?? lrl(3455, 97642, 8);
    }

    public static string qur()
    {
        return lrk[3456] ?? lrl(3456, 97650, 10);
    }

    public static string qus()
    {
        return lrk[3457] ?? lrl(3457, 97660, 21);
    }

    public static string qut()
    {
        return lrk[3458] ?? lrl(3458, 97681, 16);
    }

    /// <summary>
    /// Length 59 moves the offset from 97697 to 97756, which is exactly what quv passes next.
    /// </summary>
    public static string quu()
    {
        return lrk[3459] ?? lrl(3459, 97697, 59);
    }

    /// <summary>
    /// quv and quw take one character each, so their offsets step by one: 97756, 97757, then 97758
    /// for qux.
    /// </summary>
    public static string quv()
    {
        return lrk[3460] ?? lrl(3460, 97756, 1);
    }

    public static string quw()
    {
        return lrk[3461] ?? lrl(3461, 97757, 1);
    }

    public static string qux()
    {
        return lrk[3462] ?? lrl(3462, 97758, 19);
    }

    public static string quy()
    {
        return lrk[3463] ?? lrl(3463, 97777, 10);
    }

    public static string quz()
    {
        return lrk[3464] ?? lrl(3464, 97787, 54);
    }

    public static string qva()
    {
        return lrk[3465] ?? lrl(3465, 97841, 7);
    }

    public static string qvb()
    {
        return lrk[3466] ?? lrl(3466, 97848, 17);
    }

    public static string qvc()
    {
        return lrk[3467] ?? lrl(3467, 97865, 17);
    }

    public static string qvd()
    {
        return lrk[3468] ?? lrl(3468, 97882, 9);
    }

    public static string qve()
    {
        return lrk[3469] ?? lrl(3469, 97891, 3);
    }

    public static string qvf()
    {
        return lrk[3470] ?? lrl(3470, 97894, 13);
    }

    public static string qvg()
    {
        return lrk[3471] ?? lrl(3471, 97907, 9);
    }

    public static string qvh()
    {
        return lrk[3472] ?? lrl(3472, 97916, 14);
    }

    public static string qvi()
    {
        return lrk[3473] ?? lrl(3473, 97930, 8);
    }

    public static string qvj()
    {
        return lrk[3474] ?? lrl(3474, 97938, 9);
    }

    public static string qvk()
    {
        return lrk[3475] ?? lrl(3475, 97947, 8);
    }

    public static string qvl()
    {
        return lrk[3476] ?? lrl(3476, 97955, 5);
    }

    /// <summary>
    /// Length 38 moves the offset from 97960 to 97998, qvn's value. The lrk slot 3477 stays null
    /// until a check for this length succeeds.
    /// </summary>
    public static string qvm()
    {
        return lrk[3477] ?? lrl(3477, 97960, 38);
    }

    public static string qvn()
    {
        return lrk[3478] ?? lrl(3478, 97998, 18);
    }

    public static string qvo()
    {
        return lrk[3479] ?? lrl(3479, 98016, 12);
    }

    public static string qvp()
    {
        return lrk[3480] ?? lrl(3480, 98028, 9);
    }

    public static string qvq()
    {
        return lrk[3481] ?? lrl(3481, 98037, 14);
    }

    public static string qvr()
    {
        return lrk[3482] ?? lrl(3482, 98051, 13);
    }

    public static string qvs()
    {
        return lrk[3483] ?? lrl(3483, 98064, 10);
    }

    public static string qvt()
    {
        return lrk[3484] ?? lrl(3484, 98074, 13);
    }

    public static string qvu()
    {
        return lrk[3485] ?? lrl(3485, 98087, 45);
    }

    public static string qvv()
    {
        return lrk[3486] ?? lrl(3486, 98132, 7);
    }

    public static string qvw()
    {
        return lrk[3487] ?? lrl(3487, 98139, 16);
    }

    public static string qvx()
    {
        return lrk[3488] ?? lrl(3488, 98155, 8);
    }

    public static string qvy()
    {
        return lrk[3489] ?? lrl(3489, 98163, 22);
    }

    public static string qvz()
    {
        return lrk[3490] ?? lrl(3490, 98185, 7);
    }

    public static string qwa()
    {
        return lrk[3491] ?? lrl(3491, 98192, 21);
    }

    public static string qwb()
    {
        return lrk[3492] ?? lrl(3492, 98213, 18);
    }

    public static string qwc()
    {
        return lrk[3493] ?? lrl(3493, 98231, 23);
    }

    public static string qwd()
    {
        return lrk[3494] ?? lrl(3494, 98254, 15);
    }

    /// <summary>
    /// Length 60 takes the offset from 98269 to 98329, the value qwf passes.
    /// </summary>
    public static string qwe()
    {
        return lrk[3495] ?? lrl(3495, 98269, 60);
    }

    public static string qwf()
    {
        return lrk[3496] ?? lrl(3496, 98329, 10);
    }

    public static string qwg()
    {
        return lrk[3497] ?? lrl(3497, 98339, 9);
    }

    public static string qwh()
    {
        return lrk[3498] ?? lrl(3498, 98348, 15);
    }

    public static string qwi()
    {
        return lrk[3499] ?? lrl(3499, 98363, 16);
    }

    public static string qwj()
    {
        return lrk[3500] ?? lrl(3500, 98379, 11);
    }

    public static string qwk()
    {
        return lrk[3501] ?? lrl(3501, 98390, 22);
    }

    public static string qwl()
    {
        return lrk[3502] ?? lrl(3502, 98412, 15);
    }

    public static string qwm()
    {
        return lrk[3503] ?? lrl(3503, 98427, 15);
    }

    public static string qwn()
    {
        return lrk[3504] ?? lrl(3504, 98442, 16);
    }

    public static string qwo()
    {
        return lrk[3505] ?? lrl(3505, 98458, 14);
    }

    public static string qwp()
    {
        return lrk[3506] ?? lrl(3506, 98472, 19);
    }

    public static string qwq()
    {
        return lrk[3507] ?? lrl(3507, 98491, 13);
    }

    public static string qwr()
    {
        return lrk[3508] ?? lrl(3508, 98504, 22);
    }

    public static string qws()
    {
        return lrk[3509] ?? lrl(3509, 98526, 14);
    }

    public static string qwt()
    {
        return lrk[3510] ?? lrl(3510, 98540, 29);
    }

    /// <summary>
    /// Length 113 is the largest in this run, and 98569 + 113 = 98682 is qwv's offset. lrl checks
    /// this exact figure, not an upper bound.
    /// </summary>
    public static string qwu()
    {
        return lrk[3511] ?? lrl(3511, 98569, 113);
    }

    public static string qwv()
    {
        return lrk[3512] ?? lrl(3512, 98682, 14);
    }

    public static string qww()
    {
        return lrk[3513] ?? lrl(3513, 98696, 10);
    }

    public static string qwx()
    {
        return lrk[3514] ?? lrl(3514, 98706, 16);
    }

    public static string qwy()
    {
        return lrk[3515] ?? lrl(3515, 98722, 21);
    }

    public static string qwz()
    {
        return lrk[3516] ?? lrl(3516, 98743, 18);
    }

    public static string qxa()
    {
        return lrk[3517] ?? lrl(3517, 98761, 9);
    }

    public static string qxb()
    {
        return lrk[3518] ?? lrl(3518, 98770, 13);
    }

    public static string qxc()
    {
        return lrk[3519] ?? lrl(3519, 98783, 9);
    }

    public static string qxd()
    {
        return lrk[3520] ?? lrl(3520, 98792, 30);
    }

    public static string qxe()
    {
        return lrk[3521] ?? lrl(3521, 98822, 16);
    }

    public static string qxf()
    {
        return lrk[3522] ?? lrl(3522, 98838, 25);
    }

    public static string qxg()
    {
        return lrk[3523] ?? lrl(3523, 98863, 21);
    }

    public static string qxh()
    {
        return lrk[3524] ?? lrl(3524, 98884, 30);
    }

    public static string qxi()
    {
        return lrk[3525] ?? lrl(3525, 98914, 16);
    }

    public static string qxj()
    {
        return lrk[3526] ?? lrl(3526, 98930, 25);
    }

    public static string qxk()
    {
        return lrk[3527] ?? lrl(3527, 98955, 17);
    }

    public static string qxl()
    {
        return lrk[3528] ?? lrl(3528, 98972, 26);
    }

    public static string qxm()
    {
        return lrk[3529] ?? lrl(3529, 98998, 16);
    }

    public static string qxn()
    {
        return lrk[3530] ?? lrl(3530, 99014, 25);
    }

    public static string qxo()
    {
        return lrk[3531] ?? lrl(3531, 99039, 15);
    }

    public static string qxp()
    {
        return lrk[3532] ?? lrl(3532, 99054, 24);
    }

    public static string qxq()
    {
        return lrk[3533] ?? lrl(3533, 99078, 24);
    }

    public static string qxr()
    {
        return lrk[3534] ?? lrl(3534, 99102, 33);
    }

    public static string qxs()
    {
        return lrk[3535] ?? lrl(3535, 99135, 13);
    }

    public static string qxt()
    {
        return lrk[3536] ?? lrl(3536, 99148, 6);
    }

    /// <summary>
    /// With length 1, the offset goes from 99154 to 99155. lrl still requires the stored text to be
    /// exactly one character.
    /// </summary>
    public static string qxu()
    {
        return lrk[3537] ?? lrl(3537, 99154, 1);
    }

    public static string qxv()
    {
        return lrk[3538] ?? lrl(3538, 99155, 6);
    }

    public static string qxw()
    {
        return lrk[3539] ?? lrl(3539, 99161, 41);
    }

    public static string qxx()
    {
        return lrk[3540] ?? lrl(3540, 99202, 12);
    }

    public static string qxy()
    {
        return lrk[3541] ?? lrl(3541, 99214, 42);
    }

    public static string qxz()
    {
        return lrk[3542] ?? lrl(3542, 99256, 23);
    }

    public static string qya()
    {
        return lrk[3543] ?? lrl(3543, 99279, 15);
    }

    public static string qyb()
    {
        return lrk[3544] ?? lrl(3544, 99294, 13);
    }

    public static string qyc()
    {
        return lrk[3545] ?? lrl(3545, 99307, 10);
    }

    public static string qyd()
    {
        return lrk[3546] ?? lrl(3546, 99317, 4);
    }

    public static string qye()
    {
        return lrk[3547] ?? lrl(3547, 99321, 27);
    }

    public static string qyf()
    {
        return lrk[3548] ?? lrl(3548, 99348, 12);
    }

    public static string qyg()
    {
        return lrk[3549] ?? lrl(3549, 99360, 6);
    }

    public static string qyh()
    {
        return lrk[3550] ?? lrl(3550, 99366, 2);
    }

    public static string qyi()
    {
        return lrk[3551] ?? lrl(3551, 99368, 1);
    }

    public static string qyj()
    {
        return lrk[3552] ?? lrl(3552, 99369, 7);
    }

    public static string qyk()
    {
        return lrk[3553] ?? lrl(3553, 99376, 5);
    }

    public static string qyl()
    {
        return lrk[3554] ?? lrl(3554, 99381, 12);
    }

    public static string qym()
    {
        return lrk[3555] ?? lrl(3555, 99393, 12);
    }

    public static string qyn()
    {
        return lrk[3556] ?? lrl(3556, 99405, 31);
    }

    public static string qyo()
    {
        return lrk[3557] ?? lrl(3557, 99436, 22);
    }

    public static string qyp()
    {
        return lrk[3558] ?? lrl(3558, 99458, 31);
    }

    public static string qyq()
    {
        return lrk[3559] ?? lrl(3559, 99489, 14);
    }

    public static string qyr()
    {
        return lrk[3560] ?? lrl(3560, 99503, 9);
    }

    public static string qys()
    {
        return lrk[3561] ?? lrl(3561, 99512, 29);
    }

    /// <summary>
    /// Length 97 lifts the running offset from 99541 to 99638, the value qyu passes.
    /// </summary>
    public static string qyt()
    {
        return lrk[3562] ?? lrl(3562, 99541, 97);
    }

    public static string qyu()
    {
        return lrk[3563] ?? lrl(3563, 99638, 25);
    }

    public static string qyv()
    {
        return lrk[3564] ?? lrl(3564, 99663, 40);
    }

    public static string qyw()
    {
        return lrk[3565] ?? lrl(3565, 99703, 11);
    }

    public static string qyx()
    {
        return lrk[3566] ?? lrl(3566, 99714, 51);
    }

    /// <summary>
    /// qyx's 99714 + 51 gives this 99765, and adding 48 gives qyz's 99813. Two long entries sit
    /// back to back here.
    /// </summary>
    public static string qyy()
    {
        return lrk[3567] ?? lrl(3567, 99765, 48);
    }

    public static string qyz()
    {
        return lrk[3568] ?? lrl(3568, 99813, 68);
    }

    public static string qza()
    {
        return lrk[3569] ?? lrl(3569, 99881, 35);
    }

    public static string qzb()
    {
        return lrk[3570] ?? lrl(3570, 99916, 10);
    }

    public static string qzc()
    {
        return lrk[3571] ?? lrl(3571, 99926, 26);
    }

    public static string qzd()
    {
        return lrk[3572] ?? lrl(3572, 99952, 5);
    }

    public static string qze()
    {
        return lrk[3573] ?? lrl(3573, 99957, 50);
    }

    /// <summary>
    /// Offsets pass 100000 here: qze's 99957 plus 50 gives 100007. They are plain int values used
    /// only to build the error text, so their size does not affect the lookup.
    /// </summary>
    public static string qzf()
    {
        return lrk[3574] ?? lrl(3574, 100007, 20);
    }

    public static string qzg()
    {
        return lrk[3575] ?? lrl(3575, 100027, 57);
    }

    public static string qzh()
    {
        return lrk[3576] ?? lrl(3576, 100084, 39);
    }

    public static string qzi()
    {
        return lrk[3577] ?? lrl(3577, 100123, 9);
    }

    public static string qzj()
    {
        return lrk[3578] ?? lrl(3578, 100132, 37);
    }

    public static string qzk()
    {
        return lrk[3579] ?? lrl(3579, 100169, 29);
    }

    public static string qzl()
    {
        return lrk[3580] ?? lrl(3580, 100198, 29);
    }

    public static string qzm()
    {
        return lrk[3581] ?? lrl(3581, 100227, 31);
    }

    public static string qzn()
    {
        return lrk[3582] ?? lrl(3582, 100258, 13);
    }

    public static string qzo()
    {
        return lrk[3583] ?? lrl(3583, 100271, 10);
    }

    public static string qzp()
    {
        return lrk[3584] ?? lrl(3584, 100281, 25);
    }

    public static string qzq()
    {
        return lrk[3585] ?? lrl(3585, 100306, 21);
    }

    public static string qzr()
    {
        return lrk[3586] ?? lrl(3586, 100327, 12);
    }

    public static string qzs()
    {
        return lrk[3587] ?? lrl(3587, 100339, 12);
    }

    public static string qzt()
    {
        return lrk[3588] ?? lrl(3588, 100351, 35);
    }

    public static string qzu()
    {
        return lrk[3589] ?? lrl(3589, 100386, 20);
    }

    public static string qzv()
    {
        return lrk[3590] ?? lrl(3590, 100406, 8);
    }

    /// <summary>
    /// Length 55 carries the offset from 100414 to 100469, the value qzx passes.
    /// </summary>
    public static string qzw()
    {
        return lrk[3591] ?? lrl(3591, 100414, 55);
    }

    public static string qzx()
    {
        return lrk[3592] ?? lrl(3592, 100469, 17);
    }

    /// <summary>
    /// qzy and qzz both pass length 2, so their offsets are 100486 and 100488, and raa starts at
    /// 100490.
    /// </summary>
    public static string qzy()
    {
        return lrk[3593] ?? lrl(3593, 100486, 2);
    }

    public static string qzz()
    {
        return lrk[3594] ?? lrl(3594, 100488, 2);
    }

    public static string raa()
    {
        return lrk[3595] ?? lrl(3595, 100490, 10);
    }

    public static string rab()
    {
        return lrk[3596] ?? lrl(3596, 100500, 37);
    }

    public static string rac()
    {
        return lrk[3597] ?? lrl(3597, 100537, 23);
    }

    public static string rad()
    {
        return lrk[3598] ?? lrl(3598, 100560, 30);
    }

    public static string rae()
    {
        return lrk[3599] ?? lrl(3599, 100590, 13);
    }

    public static string raf()
    {
        return lrk[3600] ?? lrl(3600, 100603, 6);
    }

    public static string rag()
    {
        return lrk[3601] ?? lrl(3601, 100609, 5);
    }

    public static string rah()
    {
        return lrk[3602] ?? lrl(3602, 100614, 15);
    }

    public static string rai()
    {
        return lrk[3603] ?? lrl(3603, 100629, 15);
    }

    public static string raj()
    {
        return lrk[3604] ?? lrl(3604, 100644, 17);
    }

    public static string rak()
    {
        return lrk[3605] ?? lrl(3605, 100661, 8);
    }

    public static string ral()
    {
        return lrk[3606] ?? lrl(3606, 100669, 38);
    }

    public static string ram()
    {
        return lrk[3607] ?? lrl(3607, 100707, 34);
    }

    /// <summary>
    /// This is a one-character entry: 100741 + 1 = 100742 is rao's offset.
    /// </summary>
    public static string ran()
    {
        return lrk[3608] ?? lrl(3608, 100741, 1);
    }

    public static string rao()
    {
        return lrk[3609] ?? lrl(3609, 100742, 18);
    }

    public static string rap()
    {
        return lrk[3610] ?? lrl(3610, 100760, 33);
    }

    public static string raq()
    {
        return lrk[3611] ?? lrl(3611, 100793, 30);
    }

    public static string rar()
    {
        return lrk[3612] ?? lrl(3612, 100823, 7);
    }

    public static string ras()
    {
        return lrk[3613] ?? lrl(3613, 100830, 30);
    }

    public static string rat()
    {
        return lrk[3614] ?? lrl(3614, 100860, 25);
    }

    /// <summary>
    /// Length 42 takes the offset from 100885 to 100927, which rav passes. rav's 39 then gives
    /// raw's 100966.
    /// </summary>
    public static string rau()
    {
        return lrk[3615] ?? lrl(3615, 100885, 42);
    }

    public static string rav()
    {
        return lrk[3616] ?? lrl(3616, 100927, 39);
    }

    public static string raw()
    {
        return lrk[3617] ?? lrl(3617, 100966, 27);
    }

    public static string rax()
    {
        return lrk[3618] ?? lrl(3618, 100993, 16);
    }

    public static string ray()
    {
        return lrk[3619] ?? lrl(3619, 101009, 12);
    }

    public static string raz()
    {
        return lrk[3620] ?? lrl(3620, 101021, 19);
    }

    public static string rba()
    {
        return lrk[3621] ?? lrl(3621, 101040, 15);
    }

    public static string rbb()
    {
        return lrk[3622] ?? lrl(3622, 101055, 17);
    }

    public static string rbc()
    {
        return lrk[3623] ?? lrl(3623, 101072, 14);
    }

    public static string rbd()
    {
        return lrk[3624] ?? lrl(3624, 101086, 14);
    }

    public static string rbe()
    {
        return lrk[3625] ?? lrl(3625, 101100, 14);
    }

    public static string rbf()
    {
        return lrk[3626] ?? lrl(3626, 101114, 13);
    }

    public static string rbg()
    {
        return lrk[3627] ?? lrl(3627, 101127, 15);
    }

    public static string rbh()
    {
        return lrk[3628] ?? lrl(3628, 101142, 19);
    }

    public static string rbi()
    {
        return lrk[3629] ?? lrl(3629, 101161, 15);
    }

    public static string rbj()
    {
        return lrk[3630] ?? lrl(3630, 101176, 14);
    }

    public static string rbk()
    {
        return lrk[3631] ?? lrl(3631, 101190, 14);
    }

    public static string rbl()
    {
        return lrk[3632] ?? lrl(3632, 101204, 18);
    }

    public static string rbm()
    {
        return lrk[3633] ?? lrl(3633, 101222, 17);
    }

    public static string rbn()
    {
        return lrk[3634] ?? lrl(3634, 101239, 41);
    }

    public static string rbo()
    {
        return lrk[3635] ?? lrl(3635, 101280, 51);
    }

    public static string rbp()
    {
        return lrk[3636] ?? lrl(3636, 101331, 13);
    }

    /// <summary>
    /// Length 76 takes the offset from 101344 to 101420, rbr's value.
    /// </summary>
    public static string rbq()
    {
        return lrk[3637] ?? lrl(3637, 101344, 76);
    }

    public static string rbr()
    {
        return lrk[3638] ?? lrl(3638, 101420, 26);
    }

    public static string rbs()
    {
        return lrk[3639] ?? lrl(3639, 101446, 16);
    }

    public static string rbt()
    {
        return lrk[3640] ?? lrl(3640, 101462, 36);
    }

    public static string rbu()
    {
        return lrk[3641] ?? lrl(3641, 101498, 25);
    }

    public static string rbv()
    {
        return lrk[3642] ?? lrl(3642, 101523, 27);
    }

    public static string rbw()
    {
        return lrk[3643] ?? lrl(3643, 101550, 13);
    }

    public static string rbx()
    {
        return lrk[3644] ?? lrl(3644, 101563, 7);
    }

    public static string rby()
    {
        return lrk[3645] ?? lrl(3645, 101570, 13);
    }

    public static string rbz()
    {
        return lrk[3646] ?? lrl(3646, 101583, 6);
    }

    public static string rca()
    {
        return lrk[3647] ?? lrl(3647, 101589, 5);
    }

    public static string rcb()
    {
        return lrk[3648] ?? lrl(3648, 101594, 13);
    }

    public static string rcc()
    {
        return lrk[3649] ?? lrl(3649, 101607, 11);
    }

    public static string rcd()
    {
        return lrk[3650] ?? lrl(3650, 101618, 7);
    }

    public static string rce()
    {
        return lrk[3651] ?? lrl(3651, 101625, 2);
    }

    /// <summary>
    /// Length 39 moves the offset from 101627 to 101666. The two-character rce just before it
    /// accounts for the step from 101625 to 101627.
    /// </summary>
    public static string rcf()
    {
        return lrk[3652] ?? lrl(3652, 101627, 39);
    }

    public static string rcg()
    {
        return lrk[3653] ?? lrl(3653, 101666, 24);
    }

    public static string rch()
    {
        return lrk[3654] ?? lrl(3654, 101690, 13);
    }

    public static string rci()
    {
        return lrk[3655] ?? lrl(3655, 101703, 13);
    }

    public static string rcj()
    {
        return lrk[3656] ?? lrl(3656, 101716, 11);
    }

    public static string rck()
    {
        return lrk[3657] ?? lrl(3657, 101727, 2);
    }

    public static string rcl()
    {
        return lrk[3658] ?? lrl(3658, 101729, 11);
    }

    public static string rcm()
    {
        return lrk[3659] ?? lrl(3659, 101740, 15);
    }

    public static string rcn()
    {
        return lrk[3660] ?? lrl(3660, 101755, 4);
    }

    /// <summary>
    /// Index 3661 maps to "Rectangular" in lrj, 11 characters, matching the length. lrj holds
    /// indexes 3661 to 3673 as one consecutive block that ends at rda.
    /// </summary>
    public static string rco()
    {
        return lrk[3661] ?? lrl(3661, 101759, 11);
    }

    /// <summary>
    /// "Pile" is four characters, and rco's 101759 + 11 gives this offset, 101770.
    /// </summary>
    public static string rcp()
    {
        return lrk[3662] ?? lrl(3662, 101770, 4);
    }

    public static string rcq()
    {
        return lrk[3663] ?? lrl(3663, 101774, 7);
    }

    /// <summary>
    /// "Isolated Footing" counts its space: 8 + 1 + 7 = 16, the length passed.
    /// </summary>
    public static string rcr()
    {
        return lrk[3664] ?? lrl(3664, 101781, 16);
    }

    public static string rcs()
    {
        return lrk[3665] ?? lrl(3665, 101797, 3);
    }

    public static string rct()
    {
        return lrk[3666] ?? lrl(3666, 101800, 6);
    }

    public static string rcu()
    {
        return lrk[3667] ?? lrl(3667, 101806, 4);
    }

    /// <summary>
    /// "Pile-Circular" is 4 + 1 + 8 = 13 characters. The hyphen counts in the length check like any
    /// letter.
    /// </summary>
    public static string rcv()
    {
        return lrk[3668] ?? lrl(3668, 101810, 13);
    }

    /// <summary>
    /// "Pile-Steel H" is 4 + 1 + 5 + 1 + 1 = 12 characters, so a trailing space added in lrj would
    /// make lrl throw.
    /// </summary>
    public static string rcw()
    {
        return lrk[3669] ?? lrl(3669, 101823, 12);
    }

    /// <summary>
    /// "Strip Footing" is 5 + 1 + 7 = 13, the same length as "Pile-Circular" two entries up. Each
    /// still has its own index and lrk slot, so equal lengths never mix them up.
    /// </summary>
    public static string rcx()
    {
        return lrk[3670] ?? lrl(3670, 101835, 13);
    }

    public static string rcy()
    {
        return lrk[3671] ?? lrl(3671, 101848, 10);
    }

    /// <summary>
    /// "Sample_" is seven characters, the trailing underscore included. lrl returns it unchanged,
    /// so the underscore remains part of the string every caller gets.
    /// </summary>
    public static string rcz()
    {
        return lrk[3672] ?? lrl(3672, 101858, 7);
    }

    /// <summary>
    /// ".rfa" counts its leading dot in the four-character check. 101865 + 4 gives rdb's offset,
    /// 101869.
    /// </summary>
    public static string rda()
    {
        return lrk[3673] ?? lrl(3673, 101865, 4);
    }

    public static string rdb()
    {
        return lrk[3674] ?? lrl(3674, 101869, 7);
    }

    public static string rdc()
    {
        return lrk[3675] ?? lrl(3675, 101876, 5);
    }

    public static string rdd()
    {
        return lrk[3676] ?? lrl(3676, 101881, 5);
    }

    public static string rde()
    {
        return lrk[3677] ?? lrl(3677, 101886, 23);
    }

    public static string rdf()
    {
        return lrk[3678] ?? lrl(3678, 101909, 9);
    }

    /// <summary>
    /// rdf's 101909 + 9 gives this offset, 101918, and 101918 + 16 gives rdh's 101934.
    /// </summary>
    public static string rdg()
    {
        return lrk[3679] ?? lrl(3679, 101918, 16);
    }

    public static string rdh()
    {
        return lrk[3680] ?? lrl(3680, 101934, 7);
    }

    public static string rdi()
    {
        return lrk[3681] ?? lrl(3681, 101941, 9);
    }

    public static string rdj()
    {
        return lrk[3682] ?? lrl(3682, 101950, 12);
    }

    public static string rdk()
    {
        return lrk[3683] ?? lrl(3683, 101962, 22);
    }

    public static string rdl()
    {
        return lrk[3684] ?? lrl(3684, 101984, 1);
    }

    /// <summary>
    /// Index 3685 is the highest any accessor passes, and lrk has 3686 slots, so 3685 is the last
    /// valid position. Offset 101985 is rdl's 101984 plus 1, which closes the run at 101985 + 18 =
    /// 102003.
    /// </summary>
    public static string rdm()
    {
        return lrk[3685] ?? lrl(3685, 101985, 18);
    }

    /// <summary>
    /// lsa starts the second run of offsets at 0, with index 7. "en" in lrj is two characters,
    /// matching length 2, so the next offset, lsd's, is 2.
    /// </summary>
    public static string lsa()
    {
        return lrk[7] ?? lrl(7, 0, 2);
    }

    /// <summary>
    /// "Round" at index 10 is five characters. The same text also sits at index 1272 under nor. The
    /// two have separate lrk slots, so editing one entry in lrj leaves the other unchanged.
    /// </summary>
    public static string lsd()
    {
        return lrk[10] ?? lrl(10, 2, 5);
    }

    public static string ltc()
    {
        return lrk[35] ?? lrl(35, 7, 3);
    }

    public static string ltg()
    {
        return lrk[39] ?? lrl(39, 10, 3);
    }

    /// <summary>
    /// ", " is a comma and a space, length 2. Dropping the space in lrj would make lrl throw,
    /// because 1 differs from 2.
    /// </summary>
    public static string ltr()
    {
        return lrk[50] ?? lrl(50, 13, 2);
    }

    public static string ltw()
    {
        return lrk[55] ?? lrl(55, 15, 0);
    }

    /// <summary>
    /// "unknown error" is 7 + 1 + 5 = 13 characters, and 15 + 13 = 28 is lwo's offset.
    /// </summary>
    public static string lug()
    {
        return lrk[65] ?? lrl(65, 15, 13);
    }

    /// <summary>
    /// "RebarSectionMainBar" is 5 + 7 + 4 + 3 = 19 characters. lwp's "RebarSectionStirrup" is also
    /// 19, so offsets go 28, 47, 66.
    /// </summary>
    public static string lwo()
    {
        return lrk[125] ?? lrl(125, 28, 19);
    }

    public static string lwp()
    {
        return lrk[126] ?? lrl(126, 47, 19);
    }

    /// <summary>
    /// The lrj text for index 149 is 8 + 5 + 11 = 24 characters, the length passed. 66 + 24 = 90 is
    /// lxo's offset.
    /// </summary>
    public static string lxm()
    {
        return lrk[149] ?? lrl(149, 66, 24);
    }

    /// <summary>
    /// Length 32 covers the whole sentence, including its final "!". 90 + 32 gives lxp's offset,
    /// 122.
    /// </summary>
    public static string lxo()
    {
        return lrk[151] ?? lrl(151, 90, 32);
    }

    public static string lxp()
    {
        return lrk[152] ?? lrl(152, 122, 7);
    }

    public static string lxq()
    {
        return lrk[153] ?? lrl(153, 129, 70);
    }

    /// <summary>
    /// The 68 characters for index 154 are 56 letters and punctuation marks plus 12 spaces. lxq's
    /// 129 + 70 gives this offset, 199.
    /// </summary>
    public static string lxr()
    {
        return lrk[154] ?? lrl(154, 199, 68);
    }

    public static string lxs()
    {
        return lrk[155] ?? lrl(155, 267, 12);
    }

    /// <summary>
    /// Indexes jump from 155 to 164, but the offsets do not: lxs's 267 + 12 gives 279 here. Gaps in
    /// the index leave no gaps in the offsets.
    /// </summary>
    public static string lyb()
    {
        return lrk[164] ?? lrl(164, 279, 4);
    }

    public static string lyc()
    {
        return lrk[165] ?? lrl(165, 283, 6);
    }

    public static string lyd()
    {
        return lrk[166] ?? lrl(166, 289, 11);
    }

    public static string lye()
    {
        return lrk[167] ?? lrl(167, 300, 3);
    }

    /// <summary>
    /// "Key person" is 3 + 1 + 6 = 10 characters. It sits at index 168, right after lye's 167
    /// "Key", and each has its own slot.
    /// </summary>
    public static string lyf()
    {
        return lrk[168] ?? lrl(168, 303, 10);
    }

    public static string lyg()
    {
        return lrk[169] ?? lrl(169, 313, 6);
    }

    public static string lyh()
    {
        return lrk[170] ?? lrl(170, 319, 5);
    }

    public static string mco()
    {
        return lrk[281] ?? lrl(281, 324, 13);
    }

    /// <summary>
    /// This is a single space, length 1. Once stored, it is non-null, so lrk[416] stops the ?? on
    /// every later call.
    /// </summary>
    public static string mht()
    {
        return lrk[416] ?? lrl(416, 337, 1);
    }

    public static string mio()
    {
        return lrk[437] ?? lrl(437, 338, 15);
    }

    public static string mip()
    {
        return lrk[438] ?? lrl(438, 353, 17);
    }

    /// <summary>
    /// "location_by_grid" is 8 + 1 + 2 + 1 + 4 = 16 characters. 370 + 16 gives miy's 386.
    /// </summary>
    public static string miq()
    {
        return lrk[439] ?? lrl(439, 370, 16);
    }

    public static string miy()
    {
        return lrk[447] ?? lrl(447, 386, 5);
    }

    public static string mja()
    {
        return lrk[449] ?? lrl(449, 391, 4);
    }

    /// <summary>
    /// The text "0" is one character long. Callers get a string, not a number.
    /// </summary>
    public static string mji()
    {
        return lrk[457] ?? lrl(457, 395, 1);
    }

    public static string mln()
    {
        return lrk[514] ?? lrl(514, 396, 13);
    }

    /// <summary>
    /// "frame_rebar" is 5 + 1 + 5 = 11. The four neighbours mln to mlq run 13, 11, 12, 16, so their
    /// offsets are 396, 409, 420, 432.
    /// </summary>
    public static string mlo()
    {
        return lrk[515] ?? lrl(515, 409, 11);
    }

    public static string mlp()
    {
        return lrk[516] ?? lrl(516, 420, 12);
    }

    public static string mlq()
    {
        return lrk[517] ?? lrl(517, 432, 16);
    }

    public static string mnw()
    {
        return lrk[575] ?? lrl(575, 448, 4);
    }

    public static string moa()
    {
        return lrk[579] ?? lrl(579, 452, 6);
    }

    public static string moh()
    {
        return lrk[586] ?? lrl(586, 458, 7);
    }

    public static string moi()
    {
        return lrk[587] ?? lrl(587, 465, 5);
    }

    /// <summary>
    /// 19 = 3 + 1 + 9 + 1 + 5 for "set_parameter_value". Underscores count like any other
    /// character.
    /// </summary>
    public static string moo()
    {
        return lrk[593] ?? lrl(593, 470, 19);
    }

    public static string mos()
    {
        return lrk[597] ?? lrl(597, 489, 22);
    }

    public static string mot()
    {
        return lrk[598] ?? lrl(598, 511, 17);
    }

    /// <summary>
    /// "set_element_color_batch" extends mot's 17-character "set_element_color" by "_batch", which
    /// gives 23. They are separate entries, so changing one leaves the other as it is.
    /// </summary>
    public static string mox()
    {
        return lrk[602] ?? lrl(602, 528, 23);
    }

    public static string moy()
    {
        return lrk[603] ?? lrl(603, 551, 12);
    }

    public static string mpi()
    {
        return lrk[613] ?? lrl(613, 563, 5);
    }

    public static string mpk()
    {
        return lrk[615] ?? lrl(615, 568, 10);
    }

    public static string mpm()
    {
        return lrk[617] ?? lrl(617, 578, 8);
    }

    /// <summary>
    /// " elements." has a leading space and a final period: 1 + 8 + 1 = 10.
    /// </summary>
    public static string mpn()
    {
        return lrk[618] ?? lrl(618, 586, 10);
    }

    public static string mqh()
    {
        return lrk[638] ?? lrl(638, 596, 7);
    }

    /// <summary>
    /// "Connecting..." counts its three dots as three characters, 10 + 3 = 13, not as a single
    /// ellipsis character.
    /// </summary>
    public static string mqw()
    {
        return lrk[653] ?? lrl(653, 603, 13);
    }

    /// <summary>
    /// " (" is a space plus an opening parenthesis, length 2. 616 + 2 gives mta's 618.
    /// </summary>
    public static string mrc()
    {
        return lrk[659] ?? lrl(659, 616, 2);
    }

    public static string mta()
    {
        return lrk[709] ?? lrl(709, 618, 7);
    }

    public static string mum()
    {
        return lrk[747] ?? lrl(747, 625, 8);
    }

    public static string muq()
    {
        return lrk[751] ?? lrl(751, 633, 7);
    }

    public static string mvb()
    {
        return lrk[762] ?? lrl(762, 640, 8);
    }

    public static string mvk()
    {
        return lrk[771] ?? lrl(771, 648, 5);
    }

    public static string mvp()
    {
        return lrk[776] ?? lrl(776, 653, 10);
    }

    public static string myw()
    {
        return lrk[861] ?? lrl(861, 663, 1);
    }

    public static string myx()
    {
        return lrk[862] ?? lrl(862, 664, 3);
    }

    public static string nbq()
    {
        return lrk[933] ?? lrl(933, 667, 4);
    }

    public static string ncp()
    {
        return lrk[958] ?? lrl(958, 671, 4);
    }

    /// <summary>
    /// 22 covers "File path is required.", including its three spaces and the period.
    /// </summary>
    public static string ndv()
    {
        return lrk[990] ?? lrl(990, 675, 22);
    }

    public static string ndw()
    {
        return lrk[991] ?? lrl(991, 697, 8);
    }

    /// <summary>
    /// "Collada file not found: " ends in a space, and the length 24 includes it. Trimming that
    /// space in lrj would make the check fail.
    /// </summary>
    public static string ndx()
    {
        return lrk[992] ?? lrl(992, 705, 24);
    }

    /// <summary>
    /// "Failed to read the Collada file: " also ends in a space. 33 counts it, and 729 + 33 = 762
    /// is ndz's offset.
    /// </summary>
    public static string ndy()
    {
        return lrk[993] ?? lrl(993, 729, 33);
    }

    public static string ndz()
    {
        return lrk[994] ?? lrl(994, 762, 7);
    }

    public static string nea()
    {
        return lrk[995] ?? lrl(995, 769, 8);
    }

    /// <summary>
    /// "mesh" at 996 and "Mesh" at 997 differ only in case. Each has its own index and its own
    /// length-4 check, so changing one leaves the other as it is.
    /// </summary>
    public static string neb()
    {
        return lrk[996] ?? lrl(996, 777, 4);
    }

    public static string nec()
    {
        return lrk[997] ?? lrl(997, 781, 4);
    }

    public static string ned()
    {
        return lrk[998] ?? lrl(998, 785, 4);
    }

    public static string nee()
    {
        return lrk[999] ?? lrl(999, 789, 5);
    }

    public static string nef()
    {
        return lrk[1000] ?? lrl(1000, 794, 7);
    }

    public static string neg()
    {
        return lrk[1001] ?? lrl(1001, 801, 4);
    }

    public static string neh()
    {
        return lrk[1002] ?? lrl(1002, 805, 6);
    }

    public static string nei()
    {
        return lrk[1003] ?? lrl(1003, 811, 2);
    }

    public static string nej()
    {
        return lrk[1004] ?? lrl(1004, 813, 9);
    }

    public static string nek()
    {
        return lrk[1005] ?? lrl(1005, 822, 5);
    }

    public static string nel()
    {
        return lrk[1006] ?? lrl(1006, 827, 7);
    }

    public static string nem()
    {
        return lrk[1007] ?? lrl(1007, 834, 5);
    }

    public static string nen()
    {
        return lrk[1008] ?? lrl(1008, 839, 7);
    }

    public static string neo()
    {
        return lrk[1009] ?? lrl(1009, 846, 5);
    }

    public static string nep()
    {
        return lrk[1010] ?? lrl(1010, 851, 6);
    }

    public static string neq()
    {
        return lrk[1011] ?? lrl(1011, 857, 11);
    }

    public static string ner()
    {
        return lrk[1012] ?? lrl(1012, 868, 8);
    }

    public static string nes()
    {
        return lrk[1013] ?? lrl(1013, 876, 5);
    }

    public static string net()
    {
        return lrk[1014] ?? lrl(1014, 881, 9);
    }

    public static string neu()
    {
        return lrk[1015] ?? lrl(1015, 890, 8);
    }

    public static string nev()
    {
        return lrk[1016] ?? lrl(1016, 898, 8);
    }

    /// <summary>
    /// Index 1017 is skipped between nev and nex, yet the offset runs on without a gap: 898 + 8 =
    /// 906.
    /// </summary>
    public static string nex()
    {
        return lrk[1018] ?? lrl(1018, 906, 6);
    }

    public static string ney()
    {
        return lrk[1019] ?? lrl(1019, 912, 6);
    }

    public static string nez()
    {
        return lrk[1020] ?? lrl(1020, 918, 44);
    }

    /// <summary>
    /// Offset 962 is nez's 918 plus its 44. "glTF file not found: " is 21 characters, the trailing
    /// space included.
    /// </summary>
    public static string nfa()
    {
        return lrk[1021] ?? lrl(1021, 962, 21);
    }

    /// <summary>
    /// "Failed to read the glTF file: " is 30 characters: 24 letters and punctuation marks plus 6
    /// spaces, one of them trailing.
    /// </summary>
    public static string nfb()
    {
        return lrk[1022] ?? lrl(1022, 983, 30);
    }

    public static string nfc()
    {
        return lrk[1023] ?? lrl(1023, 1013, 4);
    }

    public static string nfd()
    {
        return lrk[1024] ?? lrl(1024, 1017, 3);
    }

    public static string nfe()
    {
        return lrk[1025] ?? lrl(1025, 1020, 8);
    }

    public static string nff()
    {
        return lrk[1026] ?? lrl(1026, 1028, 8);
    }

    public static string nfg()
    {
        return lrk[1027] ?? lrl(1027, 1036, 9);
    }

    public static string nfh()
    {
        return lrk[1028] ?? lrl(1028, 1045, 7);
    }

    /// <summary>
    /// "A family template path is required." counts 1 + 6 + 8 + 4 + 2 + 9 = 30, plus 5 spaces, for
    /// 35.
    /// </summary>
    public static string nfk()
    {
        return lrk[1031] ?? lrl(1031, 1052, 35);
    }

    /// <summary>
    /// "An output family path is required." counts 2 + 6 + 6 + 4 + 2 + 9 = 29, plus 5 spaces, for
    /// 34. 1087 + 34 = 1121 is nfr's offset.
    /// </summary>
    public static string nfm()
    {
        return lrk[1033] ?? lrl(1033, 1087, 34);
    }

    public static string nfr()
    {
        return lrk[1038] ?? lrl(1038, 1121, 3);
    }

    /// <summary>
    /// The five characters of "0.###" are checked literally, with each # counting as one character.
    /// 1124 + 5 gives nkg's 1129.
    /// </summary>
    public static string nkb()
    {
        return lrk[1152] ?? lrl(1152, 1124, 5);
    }

    /// <summary>
    /// Index jumps from 1038 to 1152 here, and the offset continues from nfr: 1121 + 3 = 1124 for
    /// nkb, then 1129 here.
    /// </summary>
    public static string nkg()
    {
        return lrk[1157] ?? lrl(1157, 1129, 20);
    }

    public static string nkh()
    {
        return lrk[1158] ?? lrl(1158, 1149, 12);
    }

    public static string nki()
    {
        return lrk[1159] ?? lrl(1159, 1161, 4);
    }

    public static string nkj()
    {
        return lrk[1160] ?? lrl(1160, 1165, 16);
    }

    public static string nkk()
    {
        return lrk[1161] ?? lrl(1161, 1181, 15);
    }

    public static string nkl()
    {
        return lrk[1162] ?? lrl(1162, 1196, 13);
    }

    public static string nkm()
    {
        return lrk[1163] ?? lrl(1163, 1209, 10);
    }

    public static string nkn()
    {
        return lrk[1164] ?? lrl(1164, 1219, 18);
    }

    public static string nko()
    {
        return lrk[1165] ?? lrl(1165, 1237, 5);
    }

    public static string nkp()
    {
        return lrk[1166] ?? lrl(1166, 1242, 18);
    }

    public static string nkq()
    {
        return lrk[1167] ?? lrl(1167, 1260, 16);
    }

    public static string nkr()
    {
        return lrk[1168] ?? lrl(1168, 1276, 14);
    }

    public static string nks()
    {
        return lrk[1169] ?? lrl(1169, 1290, 6);
    }

    public static string nkt()
    {
        return lrk[1170] ?? lrl(1170, 1296, 7);
    }

    public static string nku()
    {
        return lrk[1171] ?? lrl(1171, 1303, 12);
    }

    public static string nkv()
    {
        return lrk[1172] ?? lrl(1172, 1315, 9);
    }

    public static string nkw()
    {
        return lrk[1173] ?? lrl(1173, 1324, 14);
    }

    public static string nkx()
    {
        return lrk[1174] ?? lrl(1174, 1338, 7);
    }

    public static string nky()
    {
        return lrk[1175] ?? lrl(1175, 1345, 5);
    }

    public static string nkz()
    {
        return lrk[1176] ?? lrl(1176, 1350, 5);
    }

    public static string nla()
    {
        return lrk[1177] ?? lrl(1177, 1355, 13);
    }

    public static string nlb()
    {
        return lrk[1178] ?? lrl(1178, 1368, 8);
    }

    public static string nlc()
    {
        return lrk[1179] ?? lrl(1179, 1376, 10);
    }

    public static string nld()
    {
        return lrk[1180] ?? lrl(1180, 1386, 6);
    }

    public static string nle()
    {
        return lrk[1181] ?? lrl(1181, 1392, 15);
    }

    public static string nlf()
    {
        return lrk[1182] ?? lrl(1182, 1407, 13);
    }

    public static string nlg()
    {
        return lrk[1183] ?? lrl(1183, 1420, 11);
    }

    public static string nlh()
    {
        return lrk[1184] ?? lrl(1184, 1431, 13);
    }

    public static string nli()
    {
        return lrk[1185] ?? lrl(1185, 1444, 10);
    }

    public static string nlj()
    {
        return lrk[1186] ?? lrl(1186, 1454, 6);
    }

    public static string nlk()
    {
        return lrk[1187] ?? lrl(1187, 1460, 4);
    }

    public static string nll()
    {
        return lrk[1188] ?? lrl(1188, 1464, 15);
    }

    public static string nlm()
    {
        return lrk[1189] ?? lrl(1189, 1479, 6);
    }

    public static string nln()
    {
        return lrk[1190] ?? lrl(1190, 1485, 5);
    }

    public static string nlo()
    {
        return lrk[1191] ?? lrl(1191, 1490, 8);
    }

    public static string nlp()
    {
        return lrk[1192] ?? lrl(1192, 1498, 4);
    }

    public static string nlq()
    {
        return lrk[1193] ?? lrl(1193, 1502, 15);
    }

    public static string nlr()
    {
        return lrk[1194] ?? lrl(1194, 1517, 8);
    }

    public static string nls()
    {
        return lrk[1195] ?? lrl(1195, 1525, 13);
    }

    public static string nlt()
    {
        return lrk[1196] ?? lrl(1196, 1538, 12);
    }

    public static string nlu()
    {
        return lrk[1197] ?? lrl(1197, 1550, 16);
    }

    public static string nlv()
    {
        return lrk[1198] ?? lrl(1198, 1566, 7);
    }

    public static string nlw()
    {
        return lrk[1199] ?? lrl(1199, 1573, 11);
    }

    public static string nlx()
    {
        return lrk[1200] ?? lrl(1200, 1584, 11);
    }

    public static string nly()
    {
        return lrk[1201] ?? lrl(1201, 1595, 11);
    }

    public static string nlz()
    {
        return lrk[1202] ?? lrl(1202, 1606, 6);
    }

    public static string nma()
    {
        return lrk[1203] ?? lrl(1203, 1612, 14);
    }

    public static string nmb()
    {
        return lrk[1204] ?? lrl(1204, 1626, 8);
    }

    public static string nmc()
    {
        return lrk[1205] ?? lrl(1205, 1634, 7);
    }

    public static string nmd()
    {
        return lrk[1206] ?? lrl(1206, 1641, 11);
    }

    public static string nme()
    {
        return lrk[1207] ?? lrl(1207, 1652, 10);
    }

    public static string nmf()
    {
        return lrk[1208] ?? lrl(1208, 1662, 7);
    }

    public static string nmg()
    {
        return lrk[1209] ?? lrl(1209, 1669, 10);
    }

    public static string nmh()
    {
        return lrk[1210] ?? lrl(1210, 1679, 8);
    }

    public static string nmi()
    {
        return lrk[1211] ?? lrl(1211, 1687, 7);
    }

    public static string nmj()
    {
        return lrk[1212] ?? lrl(1212, 1694, 12);
    }

    public static string nmk()
    {
        return lrk[1213] ?? lrl(1213, 1706, 16);
    }

    public static string nml()
    {
        return lrk[1214] ?? lrl(1214, 1722, 12);
    }

    public static string nmm()
    {
        return lrk[1215] ?? lrl(1215, 1734, 5);
    }

    public static string nmn()
    {
        return lrk[1216] ?? lrl(1216, 1739, 13);
    }

    public static string nmo()
    {
        return lrk[1217] ?? lrl(1217, 1752, 8);
    }

    public static string nmp()
    {
        return lrk[1218] ?? lrl(1218, 1760, 8);
    }

    public static string nmq()
    {
        return lrk[1219] ?? lrl(1219, 1768, 6);
    }

    public static string nmr()
    {
        return lrk[1220] ?? lrl(1220, 1774, 8);
    }

    public static string nms()
    {
        return lrk[1221] ?? lrl(1221, 1782, 12);
    }

    public static string nmt()
    {
        return lrk[1222] ?? lrl(1222, 1794, 14);
    }

    public static string nmu()
    {
        return lrk[1223] ?? lrl(1223, 1808, 16);
    }

    public static string nmv()
    {
        return lrk[1224] ?? lrl(1224, 1824, 5);
    }

    public static string nmw()
    {
        return lrk[1225] ?? lrl(1225, 1829, 9);
    }

    /// <summary>
    /// "LicenceReminders" is 7 + 9 = 16 characters, and 1838 + 16 = 1854 is nnc's offset.
    /// </summary>
    public static string nmx()
    {
        return lrk[1226] ?? lrl(1226, 1838, 16);
    }

    /// <summary>
    /// nnc and nnd both return "Update" from indexes 1231 and 1232. Each has its own lrj entry and
    /// lrk slot, so the two can be edited apart.
    /// </summary>
    public static string nnc()
    {
        return lrk[1231] ?? lrl(1231, 1854, 6);
    }

    public static string nnd()
    {
        return lrk[1232] ?? lrl(1232, 1860, 6);
    }

    public static string nne()
    {
        return lrk[1233] ?? lrl(1233, 1866, 35);
    }

    /// <summary>
    /// Length 62 counts the placeholder as the literal three characters "{0}". The check therefore
    /// applies to the unformatted text, before any string.Format a caller may do.
    /// </summary>
    public static string nnf()
    {
        return lrk[1234] ?? lrl(1234, 1901, 62);
    }

    /// <summary>
    /// 74 is 62 characters of words and punctuation plus 12 spaces. The offset 1963 is nnf's 1901 +
    /// 62.
    /// </summary>
    public static string nng()
    {
        return lrk[1235] ?? lrl(1235, 1963, 74);
    }

    public static string nnh()
    {
        return lrk[1236] ?? lrl(1236, 2037, 35);
    }

    public static string nni()
    {
        return lrk[1237] ?? lrl(1237, 2072, 32);
    }

    public static string nnj()
    {
        return lrk[1238] ?? lrl(1238, 2104, 23);
    }

    public static string nnk()
    {
        return lrk[1239] ?? lrl(1239, 2127, 23);
    }

    /// <summary>
    /// "Could not check for updates." is 24 letters and punctuation marks plus 4 spaces, which
    /// gives 28.
    /// </summary>
    public static string nnl()
    {
        return lrk[1240] ?? lrl(1240, 2150, 28);
    }

    public static string nnm()
    {
        return lrk[1241] ?? lrl(1241, 2178, 29);
    }

    public static string nnn()
    {
        return lrk[1242] ?? lrl(1242, 2207, 15);
    }

    /// <summary>
    /// "Install when Revit closes" is 7 + 4 + 5 + 6 = 22 plus 3 spaces, which gives 25.
    /// </summary>
    public static string nno()
    {
        return lrk[1243] ?? lrl(1243, 2222, 25);
    }

    public static string nnp()
    {
        return lrk[1244] ?? lrl(1244, 2247, 5);
    }

    public static string nnq()
    {
        return lrk[1245] ?? lrl(1245, 2252, 9);
    }

    public static string nnr()
    {
        return lrk[1246] ?? lrl(1246, 2261, 15);
    }

    public static string nns()
    {
        return lrk[1247] ?? lrl(1247, 2276, 14);
    }

    public static string nnt()
    {
        return lrk[1248] ?? lrl(1248, 2290, 5);
    }

    public static string nnu()
    {
        return lrk[1249] ?? lrl(1249, 2295, 7);
    }

    /// <summary>
    /// Index jumps from 1249 to 1260 while the offset runs on: nnu's 2295 + 7 = 2302.
    /// </summary>
    public static string nof()
    {
        return lrk[1260] ?? lrl(1260, 2302, 32);
    }

    /// <summary>
    /// "Advanced Column Rebar" is 8 + 6 + 5 = 19 plus 2 spaces, which gives 21.
    /// </summary>
    public static string non()
    {
        return lrk[1268] ?? lrl(1268, 2334, 21);
    }

    public static string noo()
    {
        return lrk[1269] ?? lrl(1269, 2355, 12);
    }

    public static string nop()
    {
        return lrk[1270] ?? lrl(1270, 2367, 10);
    }

    public static string noq()
    {
        return lrk[1271] ?? lrl(1271, 2377, 9);
    }

    public static string nor()
    {
        return lrk[1272] ?? lrl(1272, 2386, 5);
    }

    public static string nos()
    {
        return lrk[1273] ?? lrl(1273, 2391, 7);
    }

    public static string nou()
    {
        return lrk[1275] ?? lrl(1275, 2398, 14);
    }

    public static string nov()
    {
        return lrk[1276] ?? lrl(1276, 2412, 10);
    }

    public static string now()
    {
        return lrk[1277] ?? lrl(1277, 2422, 12);
    }

    public static string nox()
    {
        return lrk[1278] ?? lrl(1278, 2434, 11);
    }

    public static string noy()
    {
        return lrk[1279] ?? lrl(1279, 2445, 12);
    }

    public static string noz()
    {
        return lrk[1280] ?? lrl(1280, 2457, 12);
    }

    public static string npa()
    {
        return lrk[1281] ?? lrl(1281, 2469, 9);
    }

    public static string npb()
    {
        return lrk[1282] ?? lrl(1282, 2478, 8);
    }

    public static string npc()
    {
        return lrk[1283] ?? lrl(1283, 2486, 17);
    }

    public static string npd()
    {
        return lrk[1284] ?? lrl(1284, 2503, 17);
    }

    /// <summary>
    /// The ten words here sum to 38 characters, and with 9 spaces that gives 47. 2520 + 47 = 2567
    /// is npf's offset.
    /// </summary>
    public static string npe()
    {
        return lrk[1285] ?? lrl(1285, 2520, 47);
    }

    /// <summary>
    /// npf and npg both pass length 35, since each sentence has 30 characters of words and
    /// punctuation plus 5 spaces. Their offsets are 2567 and 2602.
    /// </summary>
    public static string npf()
    {
        return lrk[1286] ?? lrl(1286, 2567, 35);
    }

    public static string npg()
    {
        return lrk[1287] ?? lrl(1287, 2602, 35);
    }

    /// <summary>
    /// "The section is too small for the bars." is 31 characters plus 7 spaces, which gives 38.
    /// </summary>
    public static string nph()
    {
        return lrk[1288] ?? lrl(1288, 2637, 38);
    }

    public static string npi()
    {
        return lrk[1289] ?? lrl(1289, 2675, 14);
    }

    public static string npj()
    {
        return lrk[1290] ?? lrl(1290, 2689, 7);
    }

    public static string npk()
    {
        return lrk[1291] ?? lrl(1291, 2696, 4);
    }

    public static string npl()
    {
        return lrk[1292] ?? lrl(1292, 2700, 9);
    }

    public static string npm()
    {
        return lrk[1293] ?? lrl(1293, 2709, 17);
    }

    public static string npn()
    {
        return lrk[1294] ?? lrl(1294, 2726, 9);
    }

    public static string npo()
    {
        return lrk[1295] ?? lrl(1295, 2735, 30);
    }

    public static string npp()
    {
        return lrk[1296] ?? lrl(1296, 2765, 13);
    }

    public static string npq()
    {
        return lrk[1297] ?? lrl(1297, 2778, 30);
    }

    public static string npr()
    {
        return lrk[1298] ?? lrl(1298, 2808, 28);
    }

    public static string nps()
    {
        return lrk[1299] ?? lrl(1299, 2836, 15);
    }

    /// <summary>
    /// "Run the tool on which {0}?" counts "{0}?" as four characters: 3 + 3 + 4 + 2 + 5 + 4 = 21,
    /// plus 5 spaces, for 26.
    /// </summary>
    public static string npt()
    {
        return lrk[1300] ?? lrl(1300, 2851, 26);
    }

    public static string npu()
    {
        return lrk[1301] ?? lrl(1301, 2877, 13);
    }

    /// <summary>
    /// "{0} selected {1}" is 3 + 8 + 3 = 14 plus 2 spaces, which gives 16. Each placeholder counts
    /// as three characters.
    /// </summary>
    public static string npv()
    {
        return lrk[1302] ?? lrl(1302, 2890, 16);
    }

    public static string npw()
    {
        return lrk[1303] ?? lrl(1303, 2906, 15);
    }

    public static string npx()
    {
        return lrk[1304] ?? lrl(1304, 2921, 4);
    }

    /// <summary>
    /// "Pick {0} one by one" is 15 characters plus 4 spaces, which gives 19.
    /// </summary>
    public static string npy()
    {
        return lrk[1305] ?? lrl(1305, 2925, 19);
    }

    public static string npz()
    {
        return lrk[1306] ?? lrl(1306, 2944, 9);
    }

    /// <summary>
    /// "Drag a rectangle around {0}" is 4 + 1 + 9 + 6 + 3 = 23 plus 4 spaces, which gives 27.
    /// </summary>
    public static string nqa()
    {
        return lrk[1307] ?? lrl(1307, 2953, 27);
    }

    public static string nqb()
    {
        return lrk[1308] ?? lrl(1308, 2980, 11);
    }

    public static string nqc()
    {
        return lrk[1309] ?? lrl(1309, 2991, 26);
    }

    public static string nqd()
    {
        return lrk[1310] ?? lrl(1310, 3017, 6);
    }

    /// <summary>
    /// "Pick elements, then click Finish" is 28 characters plus 4 spaces, which gives 32.
    /// </summary>
    public static string nqe()
    {
        return lrk[1311] ?? lrl(1311, 3023, 32);
    }

    public static string nqf()
    {
        return lrk[1312] ?? lrl(1312, 3055, 36);
    }

    /// <summary>
    /// "Elements of other categories were skipped." is 37 characters plus 5 spaces, which gives 42.
    /// </summary>
    public static string nqg()
    {
        return lrk[1313] ?? lrl(1313, 3091, 42);
    }

    public static string nqh()
    {
        return lrk[1314] ?? lrl(1314, 3133, 5);
    }

    public static string nqi()
    {
        return lrk[1315] ?? lrl(1315, 3138, 18);
    }

    public static string nqj()
    {
        return lrk[1316] ?? lrl(1316, 3156, 6);
    }

    public static string nqk()
    {
        return lrk[1317] ?? lrl(1317, 3162, 5);
    }

    public static string nql()
    {
        return lrk[1318] ?? lrl(1318, 3167, 11);
    }

    public static string nqm()
    {
        return lrk[1319] ?? lrl(1319, 3178, 8);
    }

    public static string nqn()
    {
        return lrk[1320] ?? lrl(1320, 3186, 16);
    }

    public static string nqo()
    {
        return lrk[1321] ?? lrl(1321, 3202, 10);
    }

    public static string nqp()
    {
        return lrk[1322] ?? lrl(1322, 3212, 8);
    }

    public static string nqq()
    {
        return lrk[1323] ?? lrl(1323, 3220, 6);
    }

    public static string nqr()
    {
        return lrk[1324] ?? lrl(1324, 3226, 5);
    }

    public static string nqs()
    {
        return lrk[1325] ?? lrl(1325, 3231, 5);
    }

    public static string nqt()
    {
        return lrk[1326] ?? lrl(1326, 3236, 5);
    }

    public static string nqu()
    {
        return lrk[1327] ?? lrl(1327, 3241, 9);
    }

    public static string nqv()
    {
        return lrk[1328] ?? lrl(1328, 3250, 10);
    }

    public static string nqw()
    {
        return lrk[1329] ?? lrl(1329, 3260, 11);
    }

    public static string nqx()
    {
        return lrk[1330] ?? lrl(1330, 3271, 13);
    }

    public static string nqy()
    {
        return lrk[1331] ?? lrl(1331, 3284, 9);
    }

    /// <summary>
    /// "Ties around the sides of the footing" is 30 letters plus 6 spaces, which gives 36.
    /// </summary>
    public static string nqz()
    {
        return lrk[1332] ?? lrl(1332, 3293, 36);
    }

    public static string nra()
    {
        return lrk[1333] ?? lrl(1333, 3329, 5);
    }

    /// <summary>
    /// The ten words here total 45 letters, and 9 spaces bring the length to 54. 3334 + 54 = 3388
    /// is nrc's offset.
    /// </summary>
    public static string nrb()
    {
        return lrk[1334] ?? lrl(1334, 3334, 54);
    }

    public static string nrc()
    {
        return lrk[1335] ?? lrl(1335, 3388, 15);
    }

    public static string nrd()
    {
        return lrk[1336] ?? lrl(1336, 3403, 17);
    }

    public static string nre()
    {
        return lrk[1337] ?? lrl(1337, 3420, 21);
    }

    public static string nrf()
    {
        return lrk[1338] ?? lrl(1338, 3441, 22);
    }

    public static string nrg()
    {
        return lrk[1339] ?? lrl(1339, 3463, 16);
    }

    public static string nrh()
    {
        return lrk[1340] ?? lrl(1340, 3479, 11);
    }

    public static string nri()
    {
        return lrk[1341] ?? lrl(1341, 3490, 8);
    }

    public static string nrj()
    {
        return lrk[1342] ?? lrl(1342, 3498, 8);
    }

    public static string nrk()
    {
        return lrk[1343] ?? lrl(1343, 3506, 24);
    }

    public static string nrl()
    {
        return lrk[1344] ?? lrl(1344, 3530, 9);
    }

    public static string nrm()
    {
        return lrk[1345] ?? lrl(1345, 3539, 14);
    }

    public static string nrn()
    {
        return lrk[1346] ?? lrl(1346, 3553, 15);
    }

    public static string nro()
    {
        return lrk[1347] ?? lrl(1347, 3568, 9);
    }

    public static string nrp()
    {
        return lrk[1348] ?? lrl(1348, 3577, 14);
    }

    public static string nrq()
    {
        return lrk[1349] ?? lrl(1349, 3591, 17);
    }

    public static string nrr()
    {
        return lrk[1350] ?? lrl(1350, 3608, 10);
    }

    public static string nrs()
    {
        return lrk[1351] ?? lrl(1351, 3618, 24);
    }

    public static string nrt()
    {
        return lrk[1352] ?? lrl(1352, 3642, 22);
    }

    public static string nru()
    {
        return lrk[1353] ?? lrl(1353, 3664, 20);
    }

    public static string nrv()
    {
        return lrk[1354] ?? lrl(1354, 3684, 20);
    }

    public static string nrw()
    {
        return lrk[1355] ?? lrl(1355, 3704, 17);
    }

    public static string nrx()
    {
        return lrk[1356] ?? lrl(1356, 3721, 17);
    }

    public static string nry()
    {
        return lrk[1357] ?? lrl(1357, 3738, 9);
    }

    public static string nrz()
    {
        return lrk[1358] ?? lrl(1358, 3747, 9);
    }

    public static string nsa()
    {
        return lrk[1359] ?? lrl(1359, 3756, 8);
    }

    /// <summary>
    /// "{0} of {1} selected elements shown" is 29 characters plus 5 spaces, which gives 34. The
    /// same text sits at indexes 1413 (nuc) and 1469 (nwg), each checked on its own.
    /// </summary>
    public static string nsb()
    {
        return lrk[1360] ?? lrl(1360, 3764, 34);
    }

    /// <summary>
    /// The sentence is 54 characters of words and punctuation plus 9 spaces, which gives 63. nue
    /// and nvc pass the same length for identical text at 1415 and 1439.
    /// </summary>
    public static string nsc()
    {
        return lrk[1361] ?? lrl(1361, 3798, 63);
    }

    /// <summary>
    /// "Rebar created in {0} of {1} elements." is 31 characters plus 6 spaces, which gives 37. nuf
    /// at 1416 repeats the text and length.
    /// </summary>
    public static string nsd()
    {
        return lrk[1362] ?? lrl(1362, 3861, 37);
    }

    public static string nse()
    {
        return lrk[1363] ?? lrl(1363, 3898, 32);
    }

    public static string nsf()
    {
        return lrk[1364] ?? lrl(1364, 3930, 41);
    }

    public static string nsg()
    {
        return lrk[1365] ?? lrl(1365, 3971, 31);
    }

    public static string nsh()
    {
        return lrk[1366] ?? lrl(1366, 4002, 34);
    }

    public static string nsi()
    {
        return lrk[1367] ?? lrl(1367, 4036, 22);
    }

    public static string nsj()
    {
        return lrk[1368] ?? lrl(1368, 4058, 23);
    }

    public static string nsk()
    {
        return lrk[1369] ?? lrl(1369, 4081, 18);
    }

    public static string nsl()
    {
        return lrk[1370] ?? lrl(1370, 4099, 23);
    }

    public static string nsm()
    {
        return lrk[1371] ?? lrl(1371, 4122, 38);
    }

    public static string nsn()
    {
        return lrk[1372] ?? lrl(1372, 4160, 15);
    }

    public static string nso()
    {
        return lrk[1373] ?? lrl(1373, 4175, 6);
    }

    public static string nsp()
    {
        return lrk[1374] ?? lrl(1374, 4181, 5);
    }

    public static string nsq()
    {
        return lrk[1375] ?? lrl(1375, 4186, 15);
    }

    public static string nsr()
    {
        return lrk[1376] ?? lrl(1376, 4201, 53);
    }

    /// <summary>
    /// The sentence, with "{0}" as three characters, is 53 characters plus 10 spaces, which gives
    /// 63.
    /// </summary>
    public static string nss()
    {
        return lrk[1377] ?? lrl(1377, 4254, 63);
    }

    public static string nst()
    {
        return lrk[1378] ?? lrl(1378, 4317, 10);
    }

    public static string nsu()
    {
        return lrk[1379] ?? lrl(1379, 4327, 45);
    }

    public static string nsv()
    {
        return lrk[1380] ?? lrl(1380, 4372, 17);
    }

    public static string nsw()
    {
        return lrk[1381] ?? lrl(1381, 4389, 18);
    }

    /// <summary>
    /// "Beam {0} × {1} mm" has the same shape as nsv's text with a four-letter first word, so it is
    /// also 17.
    /// </summary>
    public static string nsx()
    {
        return lrk[1382] ?? lrl(1382, 4407, 17);
    }

    /// <summary>
    /// "{0} ({1})" is nine characters: two three-character placeholders, a space and two
    /// parentheses.
    /// </summary>
    public static string nsy()
    {
        return lrk[1383] ?? lrl(1383, 4424, 9);
    }

    /// <summary>
    /// "{0} cross ties were skipped." is 24 characters plus 4 spaces, which gives 28.
    /// </summary>
    public static string nsz()
    {
        return lrk[1384] ?? lrl(1384, 4433, 28);
    }

    public static string nta()
    {
        return lrk[1385] ?? lrl(1385, 4461, 11);
    }

    public static string ntb()
    {
        return lrk[1386] ?? lrl(1386, 4472, 10);
    }

    public static string ntc()
    {
        return lrk[1387] ?? lrl(1387, 4482, 9);
    }

    public static string ntd()
    {
        return lrk[1388] ?? lrl(1388, 4491, 5);
    }

    public static string nte()
    {
        return lrk[1389] ?? lrl(1389, 4496, 9);
    }

    public static string ntf()
    {
        return lrk[1390] ?? lrl(1390, 4505, 12);
    }

    public static string ntg()
    {
        return lrk[1391] ?? lrl(1391, 4517, 12);
    }

    public static string nth()
    {
        return lrk[1392] ?? lrl(1392, 4529, 9);
    }

    public static string nti()
    {
        return lrk[1393] ?? lrl(1393, 4538, 14);
    }

    public static string ntj()
    {
        return lrk[1394] ?? lrl(1394, 4552, 14);
    }

    public static string ntk()
    {
        return lrk[1395] ?? lrl(1395, 4566, 15);
    }

    public static string ntl()
    {
        return lrk[1396] ?? lrl(1396, 4581, 15);
    }

    public static string ntm()
    {
        return lrk[1397] ?? lrl(1397, 4596, 13);
    }

    public static string ntn()
    {
        return lrk[1398] ?? lrl(1398, 4609, 15);
    }

    public static string nto()
    {
        return lrk[1399] ?? lrl(1399, 4624, 15);
    }

    /// <summary>
    /// "Along the longest edge" is 5 + 3 + 7 + 4 = 19 plus 3 spaces, which gives 22.
    /// </summary>
    public static string ntp()
    {
        return lrk[1400] ?? lrl(1400, 4639, 22);
    }

    public static string ntq()
    {
        return lrk[1401] ?? lrl(1401, 4661, 7);
    }

    public static string ntr()
    {
        return lrk[1402] ?? lrl(1402, 4668, 7);
    }

    /// <summary>
    /// nts, ntt and nry all hold "Edge bars", nine characters, at indexes 1403, 1404 and 1357.
    /// Editing one leaves the others untouched.
    /// </summary>
    public static string nts()
    {
        return lrk[1403] ?? lrl(1403, 4675, 9);
    }

    public static string ntt()
    {
        return lrk[1404] ?? lrl(1404, 4684, 9);
    }

    /// <summary>
    /// The floor sentence is 40 characters. The wall sentence in ntv differs only in "wall" against
    /// "floor", one letter shorter, so it is 39.
    /// </summary>
    public static string ntu()
    {
        return lrk[1405] ?? lrl(1405, 4693, 40);
    }

    public static string ntv()
    {
        return lrk[1406] ?? lrl(1406, 4733, 39);
    }

    public static string ntw()
    {
        return lrk[1407] ?? lrl(1407, 4772, 15);
    }

    public static string ntx()
    {
        return lrk[1408] ?? lrl(1408, 4787, 7);
    }

    public static string nty()
    {
        return lrk[1409] ?? lrl(1409, 4794, 16);
    }

    public static string ntz()
    {
        return lrk[1410] ?? lrl(1410, 4810, 18);
    }

    public static string nua()
    {
        return lrk[1411] ?? lrl(1411, 4828, 13);
    }

    public static string nub()
    {
        return lrk[1412] ?? lrl(1412, 4841, 7);
    }

    /// <summary>
    /// This repeats nsb's 34-character text at index 1413. 4848 + 34 = 4882 is nud's offset.
    /// </summary>
    public static string nuc()
    {
        return lrk[1413] ?? lrl(1413, 4848, 34);
    }

    public static string nud()
    {
        return lrk[1414] ?? lrl(1414, 4882, 6);
    }

    public static string nue()
    {
        return lrk[1415] ?? lrl(1415, 4888, 63);
    }

    public static string nuf()
    {
        return lrk[1416] ?? lrl(1416, 4951, 37);
    }

    public static string nug()
    {
        return lrk[1417] ?? lrl(1417, 4988, 28);
    }

    public static string nuh()
    {
        return lrk[1418] ?? lrl(1418, 5016, 27);
    }

    public static string nui()
    {
        return lrk[1419] ?? lrl(1419, 5043, 34);
    }

    public static string nuj()
    {
        return lrk[1420] ?? lrl(1420, 5077, 39);
    }

    public static string nuk()
    {
        return lrk[1421] ?? lrl(1421, 5116, 4);
    }

    public static string nul()
    {
        return lrk[1422] ?? lrl(1422, 5120, 8);
    }

    public static string num()
    {
        return lrk[1423] ?? lrl(1423, 5128, 6);
    }

    public static string nun()
    {
        return lrk[1424] ?? lrl(1424, 5134, 9);
    }

    public static string nuo()
    {
        return lrk[1425] ?? lrl(1425, 5143, 13);
    }

    public static string nup()
    {
        return lrk[1426] ?? lrl(1426, 5156, 11);
    }

    /// <summary>
    /// "Leave 0 to use the development length" is 31 characters plus 6 spaces, which gives 37.
    /// </summary>
    public static string nuq()
    {
        return lrk[1427] ?? lrl(1427, 5167, 37);
    }

    public static string nur()
    {
        return lrk[1428] ?? lrl(1428, 5204, 8);
    }

    public static string nus()
    {
        return lrk[1429] ?? lrl(1429, 5212, 5);
    }

    public static string nut()
    {
        return lrk[1430] ?? lrl(1430, 5217, 4);
    }

    public static string nuu()
    {
        return lrk[1431] ?? lrl(1431, 5221, 4);
    }

    public static string nuv()
    {
        return lrk[1432] ?? lrl(1432, 5225, 5);
    }

    /// <summary>
    /// The sentence is 41 letters plus 12 spaces, which gives 53. 5230 + 53 = 5283 is nux's offset.
    /// </summary>
    public static string nuw()
    {
        return lrk[1433] ?? lrl(1433, 5230, 53);
    }

    public static string nux()
    {
        return lrk[1434] ?? lrl(1434, 5283, 22);
    }

    public static string nuy()
    {
        return lrk[1435] ?? lrl(1435, 5305, 9);
    }

    public static string nuz()
    {
        return lrk[1436] ?? lrl(1436, 5314, 16);
    }

    /// <summary>
    /// "Bars are placed inside the host cover plus the extra cover" is 48 letters plus 10 spaces,
    /// which gives 58.
    /// </summary>
    public static string nva()
    {
        return lrk[1437] ?? lrl(1437, 5330, 58);
    }

    public static string nvb()
    {
        return lrk[1438] ?? lrl(1438, 5388, 31);
    }

    public static string nvc()
    {
        return lrk[1439] ?? lrl(1439, 5419, 63);
    }

    /// <summary>
    /// "Rebar created around openings in {0} of {1} hosts." is 42 characters plus 8 spaces, which
    /// gives 50.
    /// </summary>
    public static string nvd()
    {
        return lrk[1440] ?? lrl(1440, 5482, 50);
    }

    public static string nve()
    {
        return lrk[1441] ?? lrl(1441, 5532, 28);
    }

    public static string nvf()
    {
        return lrk[1442] ?? lrl(1442, 5560, 36);
    }

    public static string nvg()
    {
        return lrk[1443] ?? lrl(1443, 5596, 33);
    }

    public static string nvh()
    {
        return lrk[1444] ?? lrl(1444, 5629, 42);
    }

    public static string nvi()
    {
        return lrk[1445] ?? lrl(1445, 5671, 24);
    }

    public static string nvj()
    {
        return lrk[1446] ?? lrl(1446, 5695, 39);
    }

    public static string nvk()
    {
        return lrk[1447] ?? lrl(1447, 5734, 11);
    }

    /// <summary>
    /// In "{0}. {1} {2} — {3} × {4} mm" each escape is one character: 4 + 3 + 3 + 1 + 3 + 1 + 3 + 2
    /// = 20, plus 7 spaces, for 27.
    /// </summary>
    public static string nvl()
    {
        return lrk[1448] ?? lrl(1448, 5745, 27);
    }

    public static string nvm()
    {
        return lrk[1449] ?? lrl(1449, 5772, 9);
    }

    public static string nvn()
    {
        return lrk[1450] ?? lrl(1450, 5781, 10);
    }

    public static string nvo()
    {
        return lrk[1451] ?? lrl(1451, 5791, 8);
    }

    public static string nvp()
    {
        return lrk[1452] ?? lrl(1452, 5799, 4);
    }

    public static string nvq()
    {
        return lrk[1453] ?? lrl(1453, 5803, 17);
    }

    public static string nvr()
    {
        return lrk[1454] ?? lrl(1454, 5820, 14);
    }

    public static string nvs()
    {
        return lrk[1455] ?? lrl(1455, 5834, 12);
    }

    /// <summary>
    /// The sentence is 43 characters plus 12 spaces, which gives 55. It shares its ending with
    /// nuw's text but is checked separately.
    /// </summary>
    public static string nvt()
    {
        return lrk[1456] ?? lrl(1456, 5846, 55);
    }

    public static string nvu()
    {
        return lrk[1457] ?? lrl(1457, 5901, 35);
    }

    public static string nvv()
    {
        return lrk[1458] ?? lrl(1458, 5936, 12);
    }

    public static string nvw()
    {
        return lrk[1459] ?? lrl(1459, 5948, 13);
    }

    public static string nvx()
    {
        return lrk[1460] ?? lrl(1460, 5961, 5);
    }

    public static string nvy()
    {
        return lrk[1461] ?? lrl(1461, 5966, 12);
    }

    public static string nvz()
    {
        return lrk[1462] ?? lrl(1462, 5978, 13);
    }

    public static string nwa()
    {
        return lrk[1463] ?? lrl(1463, 5991, 4);
    }

    public static string nwb()
    {
        return lrk[1464] ?? lrl(1464, 5995, 5);
    }

    /// <summary>
    /// "Choose a tie type, then pick bars in the section" is 39 characters plus 9 spaces, which
    /// gives 48.
    /// </summary>
    public static string nwc()
    {
        return lrk[1465] ?? lrl(1465, 6000, 48);
    }

    /// <summary>
    /// "{0}: pick bar {1} of {2}" is 4 + 4 + 3 + 3 + 2 + 3 = 19 plus 5 spaces, which gives 24.
    /// </summary>
    public static string nwd()
    {
        return lrk[1466] ?? lrl(1466, 6048, 24);
    }

    public static string nwe()
    {
        return lrk[1467] ?? lrl(1467, 6072, 42);
    }

    public static string nwf()
    {
        return lrk[1468] ?? lrl(1468, 6114, 28);
    }

    public static string nwg()
    {
        return lrk[1469] ?? lrl(1469, 6142, 34);
    }

    /// <summary>
    /// Index leaps from nwg's 1469 to 1691 while the offset continues: 6142 + 34 = 6176.
    /// </summary>
    public static string oeu()
    {
        return lrk[1691] ?? lrl(1691, 6176, 6);
    }

    public static string ohr()
    {
        return lrk[1766] ?? lrl(1766, 6182, 7);
    }

    public static string oit()
    {
        return lrk[1794] ?? lrl(1794, 6189, 15);
    }

    /// <summary>
    /// "RebarShapeSetting.json" is 5 + 5 + 7 + 5 = 22 characters, the ".json" included.
    /// </summary>
    public static string own()
    {
        return lrk[2152] ?? lrl(2152, 6204, 22);
    }

    public static string owo()
    {
        return lrk[2153] ?? lrl(2153, 6226, 11);
    }

    public static string oyk()
    {
        return lrk[2201] ?? lrl(2201, 6237, 13);
    }

    public static string pji()
    {
        return lrk[2485] ?? lrl(2485, 6250, 8);
    }

    public static string pjj()
    {
        return lrk[2486] ?? lrl(2486, 6258, 6);
    }

    public static string pvt()
    {
        return lrk[2808] ?? lrl(2808, 6264, 6);
    }

    public static string qdg()
    {
        return lrk[3003] ?? lrl(3003, 6270, 4);
    }

    /// <summary>
    /// A lone apostrophe, length 1. 6274 + 1 gives qma's 6275.
    /// </summary>
    public static string qlw()
    {
        return lrk[3227] ?? lrl(3227, 6274, 1);
    }

    public static string qma()
    {
        return lrk[3231] ?? lrl(3231, 6275, 10);
    }

    public static string qnf()
    {
        return lrk[3262] ?? lrl(3262, 6285, 5);
    }

    /// <summary>
    /// "No active view." is 2 + 6 + 5 = 13 plus 2 spaces, which gives 15.
    /// </summary>
    public static string qnu()
    {
        return lrk[3277] ?? lrl(3277, 6290, 15);
    }

    public static string qnx()
    {
        return lrk[3280] ?? lrl(3280, 6305, 8);
    }

    public static string qny()
    {
        return lrk[3281] ?? lrl(3281, 6313, 4);
    }

    public static string qoc()
    {
        return lrk[3285] ?? lrl(3285, 6317, 5);
    }

    public static string qoe()
    {
        return lrk[3287] ?? lrl(3287, 6322, 13);
    }

    public static string qog()
    {
        return lrk[3289] ?? lrl(3289, 6335, 12);
    }

    public static string qoj()
    {
        return lrk[3292] ?? lrl(3292, 6347, 8);
    }

    public static string qop()
    {
        return lrk[3298] ?? lrl(3298, 6355, 10);
    }

    public static string qoq()
    {
        return lrk[3299] ?? lrl(3299, 6365, 8);
    }

    public static string qor()
    {
        return lrk[3300] ?? lrl(3300, 6373, 6);
    }

    public static string qos()
    {
        return lrk[3301] ?? lrl(3301, 6379, 5);
    }

    /// <summary>
    /// "Reset the color of " ends in a space, which the 19 counts. 6384 + 19 = 6403 is qou's
    /// offset.
    /// </summary>
    public static string qot()
    {
        return lrk[3302] ?? lrl(3302, 6384, 19);
    }

    public static string qou()
    {
        return lrk[3303] ?? lrl(3303, 6403, 7);
    }

    public static string qov()
    {
        return lrk[3304] ?? lrl(3304, 6410, 6);
    }

    public static string qow()
    {
        return lrk[3305] ?? lrl(3305, 6416, 9);
    }

    public static string qox()
    {
        return lrk[3306] ?? lrl(3306, 6425, 8);
    }

    public static string qoy()
    {
        return lrk[3307] ?? lrl(3307, 6433, 10);
    }

    public static string qoz()
    {
        return lrk[3308] ?? lrl(3308, 6443, 7);
    }

    public static string qpa()
    {
        return lrk[3309] ?? lrl(3309, 6450, 4);
    }

    /// <summary>
    /// "Missing 'color' parameter." counts both apostrophes: 7 + 7 + 10 = 24, plus 2 spaces, for
    /// 26.
    /// </summary>
    public static string qpb()
    {
        return lrk[3310] ?? lrl(3310, 6454, 26);
    }

    /// <summary>
    /// "Invalid color: red, green and blue are required." is 41 characters plus 7 spaces, which
    /// gives 48.
    /// </summary>
    public static string qpc()
    {
        return lrk[3311] ?? lrl(3311, 6480, 48);
    }

    public static string qpd()
    {
        return lrk[3312] ?? lrl(3312, 6528, 23);
    }

    public static string qpe()
    {
        return lrk[3313] ?? lrl(3313, 6551, 29);
    }

    public static string qpf()
    {
        return lrk[3314] ?? lrl(3314, 6580, 27);
    }

    public static string qpg()
    {
        return lrk[3315] ?? lrl(3315, 6607, 11);
    }

    public static string qph()
    {
        return lrk[3316] ?? lrl(3316, 6618, 8);
    }

    public static string qpi()
    {
        return lrk[3317] ?? lrl(3317, 6626, 25);
    }

    public static string qpj()
    {
        return lrk[3318] ?? lrl(3318, 6651, 28);
    }

    public static string qpk()
    {
        return lrk[3319] ?? lrl(3319, 6679, 4);
    }

    public static string qpl()
    {
        return lrk[3320] ?? lrl(3320, 6683, 6);
    }

    /// <summary>
    /// "Unknown mode '" ends with an apostrophe, and the 14 is 7 + 1 + 4 + 1 + 1.
    /// </summary>
    public static string qpm()
    {
        return lrk[3321] ?? lrl(3321, 6689, 14);
    }

    /// <summary>
    /// "'. Use isolate, hide, unhide or reset." starts with an apostrophe and a period. Its 32
    /// non-space characters plus 6 spaces give 38.
    /// </summary>
    public static string qpn()
    {
        return lrk[3322] ?? lrl(3322, 6703, 38);
    }

    public static string qpo()
    {
        return lrk[3323] ?? lrl(3323, 6741, 34);
    }

    public static string qpp()
    {
        return lrk[3324] ?? lrl(3324, 6775, 29);
    }

    public static string qpq()
    {
        return lrk[3325] ?? lrl(3325, 6804, 9);
    }

    /// <summary>
    /// " elements in the active view." has a leading space. Its 24 non-space characters plus 5
    /// spaces give 29.
    /// </summary>
    public static string qpr()
    {
        return lrk[3326] ?? lrl(3326, 6813, 29);
    }

    public static string qps()
    {
        return lrk[3327] ?? lrl(3327, 6842, 26);
    }

    public static string qpt()
    {
        return lrk[3328] ?? lrl(3328, 6868, 4);
    }

    public static string qpu()
    {
        return lrk[3329] ?? lrl(3329, 6872, 28);
    }

    public static string qpv()
    {
        return lrk[3330] ?? lrl(3330, 6900, 6);
    }

    /// <summary>
    /// "Temporary hide/isolate reset in the active view." counts the slash inside one word: 42
    /// characters plus 6 spaces, for 48.
    /// </summary>
    public static string qpw()
    {
        return lrk[3331] ?? lrl(3331, 6906, 48);
    }

    public static string qpx()
    {
        return lrk[3332] ?? lrl(3332, 6954, 15);
    }

    public static string qpy()
    {
        return lrk[3333] ?? lrl(3333, 6969, 26);
    }

    public static string qpz()
    {
        return lrk[3334] ?? lrl(3334, 6995, 13);
    }

    public static string qqa()
    {
        return lrk[3335] ?? lrl(3335, 7008, 26);
    }

    public static string qqb()
    {
        return lrk[3336] ?? lrl(3336, 7034, 9);
    }

    /// <summary>
    /// "Missing 'elementId' parameter." is 7 + 11 + 10 = 28 plus 2 spaces, which gives 30.
    /// </summary>
    public static string qqc()
    {
        return lrk[3337] ?? lrl(3337, 7043, 30);
    }

    public static string qqd()
    {
        return lrk[3338] ?? lrl(3338, 7073, 19);
    }

    public static string qqe()
    {
        return lrk[3339] ?? lrl(3339, 7092, 18);
    }

    public static string qqf()
    {
        return lrk[3340] ?? lrl(3340, 7110, 10);
    }

    public static string qqg()
    {
        return lrk[3341] ?? lrl(3341, 7120, 7);
    }

    public static string qqh()
    {
        return lrk[3342] ?? lrl(3342, 7127, 6);
    }

    public static string qqi()
    {
        return lrk[3343] ?? lrl(3343, 7133, 9);
    }

    public static string qqj()
    {
        return lrk[3344] ?? lrl(3344, 7142, 10);
    }

    /// <summary>
    /// "Failed to get element properties: " ends in a space. Its 29 non-space characters plus 5
    /// spaces give 34.
    /// </summary>
    public static string qqk()
    {
        return lrk[3345] ?? lrl(3345, 7152, 34);
    }

    /// <summary>
    /// Index jumps from qqk's 3345 to 3365 while the offset continues: 7152 + 34 = 7186.
    /// </summary>
    public static string qre()
    {
        return lrk[3365] ?? lrl(3365, 7186, 5);
    }

    public static string qrf()
    {
        return lrk[3366] ?? lrl(3366, 7191, 13);
    }

    public static string qrg()
    {
        return lrk[3367] ?? lrl(3367, 7204, 7);
    }

    /// <summary>
    /// "'actions' must be a non-empty array." is 31 characters plus 5 spaces, which gives 36.
    /// </summary>
    public static string qrh()
    {
        return lrk[3368] ?? lrl(3368, 7211, 36);
    }

    /// <summary>
    /// "' is not allowed in a batch." starts with an apostrophe and a space. Its 22 non-space
    /// characters plus 6 spaces give 28.
    /// </summary>
    public static string qri()
    {
        return lrk[3369] ?? lrl(3369, 7247, 28);
    }

    public static string qrj()
    {
        return lrk[3370] ?? lrl(3370, 7275, 5);
    }

    public static string qrk()
    {
        return lrk[3371] ?? lrl(3371, 7280, 5);
    }

    /// <summary>
    /// ") failed: " is a parenthesis, a space, "failed:" and a trailing space: 1 + 1 + 7 + 1 = 10.
    /// </summary>
    public static string qrl()
    {
        return lrk[3372] ?? lrl(3372, 7285, 10);
    }

    /// <summary>
    /// ". All changes were rolled back." starts with a period and a space. Its 26 non-space
    /// characters plus 5 spaces give 31.
    /// </summary>
    public static string qrm()
    {
        return lrk[3373] ?? lrl(3373, 7295, 31);
    }

    public static string qrn()
    {
        return lrk[3374] ?? lrl(3374, 7326, 4);
    }

    /// <summary>
    /// " action(s) as '" is 15 characters, with its leading space and closing apostrophe. It ends
    /// the second run, so 7330 + 15 = 7345 would be the next offset.
    /// </summary>
    public static string qro()
    {
        return lrk[3375] ?? lrl(3375, 7330, 15);
    }

    /// <summary>
    /// The array has one slot per index from 0 to 3685, the highest index any accessor passes
    /// (rdm), so each accessor's array read stays in range. Slots start null, and a null slot is
    /// what makes an accessor call lrl.
    /// </summary>
    private static readonly string[] lrk = new string[3686];

    // The project's strings, by index; lrl(index, offset, length) gives the one at that index
    // (offset is its place in the original string data, length its length).
    private static string lrl(int index, int offset, int length)
    {
        // Two failures share one exception: an index with no lrj entry, and an entry whose Length
        // differs from the length passed. For example, lsd passes 10, 2, 5, and "Round" has Length
        // 5, so the check passes; a text of "Rounded" would throw with a message naming index 10,
        // offset 2 and length 5. Since lrk is written only after the check, a failing accessor
        // throws again on each call while lrj is unchanged.
        if (!lrj.TryGetValue(index, out var value) || value.Length != length)
            throw new InvalidOperationException("String " + index + " at " + offset + " is missing or not " + length + " long.");
        // The assignment both caches and returns, because the value of lrk[index] = value is value
        // itself. The first call therefore returns the string and fills the slot that the
        // accessor's ?? checks next time. Concurrent first calls can each reach this line, and
        // each stores the same string reference taken from lrj.
        return lrk[index] = value;
    }

    /// <summary>
    /// Keys are indexes and values are the strings lrl hands out; the trailing comment on each
    /// entry names the accessor that reads it. Collection initializer entries go through
    /// Dictionary.Add, so a repeated key would throw while the class initializes, making every
    /// accessor fail with TypeInitializationException. Repeated values, such as "Update" at 1231
    /// and 1232, are fine.
    /// </summary>
    private static readonly Dictionary<int, string> lrj = new Dictionary<int, string>
    {
        { 7, "en" }, // lsa
        { 10, "Round" }, // lsd
        { 35, " \u00d7 " }, // ltc
        { 39, " \u2014 " }, // ltg
        { 50, ", " }, // ltr
        { 55, "" }, // ltw
        { 65, "unknown error" }, // lug
        { 125, "RebarSectionMainBar" }, // lwo
        { 126, "RebarSectionStirrup" }, // lwp
        { 149, "TaldaTixModelInformation" }, // lxm
        { 151, "Create project before add users!" }, // lxo
        { 152, "modelId" }, // lxp
        { 153, "Qu\u1ea3n l\u00fd ng\u01b0\u1eddi d\u00f9ng cho d\u1ef1 \u00e1n n\u00e0y ch\u01b0a \u0111\u01b0\u1ee3c t\u1ea1o. B\u1ea1n c\u00f3 mu\u1ed1n t\u1ea1o kh\u00f4ng?" }, // lxq
        { 154, "Manage users on this project was not created. Do you want to create?" }, // lxr
        { 155, "Manage Users" }, // lxs
        { 164, "User" }, // lyb
        { 165, "Member" }, // lyc
        { 166, "Transparent" }, // lyd
        { 167, "Key" }, // lye
        { 168, "Key person" }, // lyf
        { 169, "Shield" }, // lyg
        { 170, "Admin" }, // lyh
        { 281, "Opening Rebar" }, // mco
        { 416, " " }, // mht
        { 437, "unhide_elements" }, // mio
        { 438, "highlight_warning" }, // mip
        { 439, "location_by_grid" }, // miq
        { 447, "Floor" }, // miy
        { 449, "Wall" }, // mja
        { 457, "0" }, // mji
        { 514, "formwork_area" }, // mln
        { 515, "frame_rebar" }, // mlo
        { 516, "column_rebar" }, // mlp
        { 517, "foundation_rebar" }, // mlq
        { 575, "type" }, // mnw
        { 579, "action" }, // moa
        { 586, "success" }, // moh
        { 587, "error" }, // moi
        { 593, "set_parameter_value" }, // moo
        { 597, "set_element_visibility" }, // mos
        { 598, "set_element_color" }, // mot
        { 602, "set_element_color_batch" }, // mox
        { 603, "run_formwork" }, // moy
        { 613, "count" }, // mpi
        { 615, "categories" }, // mpk
        { 617, "elements" }, // mpm
        { 618, " elements." }, // mpn
        { 638, "Unknown" }, // mqh
        { 653, "Connecting..." }, // mqw
        { 659, " (" }, // mrc
        { 709, "message" }, // mta
        { 747, "FORMWORK" }, // mum
        { 751, "license" }, // muq
        { 762, "duration" }, // mvb
        { 771, "level" }, // mvk
        { 776, "parameters" }, // mvp
        { 861, "p" }, // myw
        { 862, "red" }, // myx
        { 933, "name" }, // nbq
        { 958, ".glb" }, // ncp
        { 990, "File path is required." }, // ndv
        { 991, "filePath" }, // ndw
        { 992, "Collada file not found: " }, // ndx
        { 993, "Failed to read the Collada file: " }, // ndy
        { 994, "Collada" }, // ndz
        { 995, "geometry" }, // nea
        { 996, "mesh" }, // neb
        { 997, "Mesh" }, // nec
        { 998, "unit" }, // ned
        { 999, "meter" }, // nee
        { 1000, "up_axis" }, // nef
        { 1001, "Z_UP" }, // neg
        { 1002, "effect" }, // neh
        { 1003, "id" }, // nei
        { 1004, "technique" }, // nej
        { 1005, "phong" }, // nek
        { 1006, "lambert" }, // nel
        { 1007, "blinn" }, // nem
        { 1008, "diffuse" }, // nen
        { 1009, "color" }, // neo
        { 1010, "source" }, // nep
        { 1011, "float_array" }, // neq
        { 1012, "vertices" }, // ner
        { 1013, "input" }, // nes
        { 1014, "triangles" }, // net
        { 1015, "polylist" }, // neu
        { 1016, "material" }, // nev
        { 1018, "offset" }, // nex
        { 1019, "vcount" }, // ney
        { 1020, "http://www.collada.org/2005/11/COLLADASchema" }, // nez
        { 1021, "glTF file not found: " }, // nfa
        { 1022, "Failed to read the glTF file: " }, // nfb
        { 1023, "glTF" }, // nfc
        { 1024, "GLB" }, // nfd
        { 1025, "POSITION" }, // nfe
        { 1026, "Material" }, // nff
        { 1027, "BaseColor" }, // nfg
        { 1028, "Default" }, // nfh
        { 1031, "A family template path is required." }, // nfk
        { 1033, "An output family path is required." }, // nfm
        { 1038, "FC_" }, // nfr
        { 1152, "0.###" }, // nkb
        { 1157, "advanced_rebar_image" }, // nkg
        { 1158, "announcement" }, // nkh
        { 1159, "area" }, // nki
        { 1160, "area_rebar_shape" }, // nkj
        { 1161, "assign_textnote" }, // nkk
        { 1162, "taldatix_icon" }, // nkl
        { 1163, "bottom_bar" }, // nkm
        { 1164, "building_generator" }, // nkn
        { 1165, "cloud" }, // nko
        { 1166, "color_by_parameter" }, // nkp
        { 1167, "column_from_line" }, // nkq
        { 1168, "copy_parameter" }, // nkr
        { 1169, "delete" }, // nks
        { 1170, "discord" }, // nkt
        { 1171, "divide_floor" }, // nku
        { 1172, "duplicate" }, // nkv
        { 1173, "duplicate_view" }, // nkw
        { 1174, "english" }, // nkx
        { 1175, "erase" }, // nky
        { 1176, "excel" }, // nkz
        { 1177, "explode_rebar" }, // nla
        { 1178, "facebook" }, // nlb
        { 1179, "family_hub" }, // nlc
        { 1180, "filter" }, // nld
        { 1181, "floor_from_line" }, // nle
        { 1182, "floor_plaster" }, // nlf
        { 1183, "floor_rebar" }, // nlg
        { 1184, "opening_rebar" }, // nlh
        { 1185, "wall_rebar" }, // nli
        { 1186, "google" }, // nlj
        { 1187, "join" }, // nlk
        { 1188, "line_from_layer" }, // nll
        { 1189, "update" }, // nlm
        { 1190, "login" }, // nln
        { 1191, "logoCrop" }, // nlo
        { 1192, "logo" }, // nlp
        { 1193, "LogoMakr_7rnvTz" }, // nlq
        { 1194, "main_bar" }, // nlr
        { 1195, "manage_issues" }, // nls
        { 1196, "manage_users" }, // nlt
        { 1197, "model_management" }, // nlu
        { 1198, "momo_qr" }, // nlv
        { 1199, "quick_sheet" }, // nlw
        { 1200, "rebar_image" }, // nlx
        { 1201, "rebar_shape" }, // nly
        { 1202, "render" }, // nlz
        { 1203, "road_generator" }, // nma
        { 1204, "settings" }, // nmb
        { 1205, "stirrup" }, // nmc
        { 1206, "support_bar" }, // nmd
        { 1207, "support_us" }, // nme
        { 1208, "top_bar" }, // nmf
        { 1209, "vietnamese" }, // nmg
        { 1210, "vnpay_qr" }, // nmh
        { 1211, "waiting" }, // nmi
        { 1212, "wall_plaster" }, // nmj
        { 1213, "wish_list_errors" }, // nmk
        { 1214, "ai_connector" }, // nml
        { 1215, "token" }, // nmm
        { 1216, "refresh_token" }, // nmn
        { 1217, "language" }, // nmo
        { 1218, "username" }, // nmp
        { 1219, "userId" }, // nmq
        { 1220, "password" }, // nmr
        { 1221, "refreshtoken" }, // nms
        { 1222, "AnnouncementId" }, // nmt
        { 1223, "HighlightWarning" }, // nmu
        { 1224, "email" }, // nmv
        { 1225, "avatarUrl" }, // nmw
        { 1226, "LicenceReminders" }, // nmx
        { 1231, "Update" }, // nnc
        { 1232, "Update" }, // nnd
        { 1233, "Check for a new version of TaldaTix" }, // nne
        { 1234, "TaldaTix {0} is ready. It will be installed when Revit closes." }, // nnf
        { 1235, "TaldaTix {0} is a required update. It will be installed when Revit closes." }, // nng
        { 1236, "The update will be installed later." }, // nnh
        { 1237, "TaldaTix {0} has been installed." }, // nni
        { 1238, "TaldaTix is up to date." }, // nnj
        { 1239, "Checking for updates..." }, // nnk
        { 1240, "Could not check for updates." }, // nnl
        { 1241, "Update checks are turned off." }, // nnm
        { 1242, "Current version" }, // nnn
        { 1243, "Install when Revit closes" }, // nno
        { 1244, "Later" }, // nnp
        { 1245, "Check now" }, // nnq
        { 1246, "Turn off checks" }, // nnr
        { 1247, "Turn on checks" }, // nns
        { 1248, "Close" }, // nnt
        { 1249, "Section" }, // nnu
        { 1260, "The element is not a rebar host." }, // nof
        { 1268, "Advanced Column Rebar" }, // non
        { 1269, "Use advanced" }, // noo
        { 1270, "Use common" }, // nop
        { 1271, "Rectangle" }, // noq
        { 1272, "Round" }, // nor
        { 1273, "Polygon" }, // nos
        { 1275, "Rectangle bars" }, // nou
        { 1276, "Round bars" }, // nov
        { 1277, "Polygon bars" }, // now
        { 1278, "Corner bars" }, // nox
        { 1279, "Bars along H" }, // noy
        { 1280, "Bars along B" }, // noz
        { 1281, "Bar count" }, // npa
        { 1282, "Diameter" }, // npb
        { 1283, "Side bar diameter" }, // npc
        { 1284, "Max. spacing (mm)" }, // npd
        { 1285, "One bar is placed in each corner of the polygon" }, // npe
        { 1286, "The element geometry was not found." }, // npf
        { 1287, "The section shape is not supported." }, // npg
        { 1288, "The section is too small for the bars." }, // nph
        { 1289, "Community Chat" }, // npi
        { 1290, "Channel" }, // npj
        { 1291, "Send" }, // npk
        { 1292, "Your name" }, // npl
        { 1293, "Type a message..." }, // npm
        { 1294, "Connected" }, // npn
        { 1295, "Could not connect to the chat." }, // npo
        { 1296, "Message sent." }, // npp
        { 1297, "The message could not be sent." }, // npq
        { 1298, "Could not load the messages." }, // npr
        { 1299, "Select elements" }, // nps
        { 1300, "Run the tool on which {0}?" }, // npt
        { 1301, "Use selection" }, // npu
        { 1302, "{0} selected {1}" }, // npv
        { 1303, "No {0} selected" }, // npw
        { 1304, "Pick" }, // npx
        { 1305, "Pick {0} one by one" }, // npy
        { 1306, "Rectangle" }, // npz
        { 1307, "Drag a rectangle around {0}" }, // nqa
        { 1308, "Active view" }, // nqb
        { 1309, "All {0} in the active view" }, // nqc
        { 1310, "Cancel" }, // nqd
        { 1311, "Pick elements, then click Finish" }, // nqe
        { 1312, "Drag a rectangle around the elements" }, // nqf
        { 1313, "Elements of other categories were skipped." }, // nqg
        { 1314, "beams" }, // nqh
        { 1315, "structural columns" }, // nqi
        { 1316, "floors" }, // nqj
        { 1317, "walls" }, // nqk
        { 1318, "foundations" }, // nql
        { 1319, "openings" }, // nqm
        { 1320, "Foundation Rebar" }, // nqn
        { 1321, "Pile Rebar" }, // nqo
        { 1322, "Footings" }, // nqp
        { 1323, "Strips" }, // nqq
        { 1324, "Beams" }, // nqr
        { 1325, "Piles" }, // nqs
        { 1326, "Slabs" }, // nqt
        { 1327, "Long bars" }, // nqu
        { 1328, "Short bars" }, // nqv
        { 1329, "Leg up (mm)" }, // nqw
        { 1330, "Leg down (mm)" }, // nqx
        { 1331, "Side ties" }, // nqy
        { 1332, "Ties around the sides of the footing" }, // nqz
        { 1333, "Count" }, // nra
        { 1334, "Bottom and top bars of isolated footings and pile caps" }, // nrb
        { 1335, "Transverse bars" }, // nrc
        { 1336, "Longitudinal bars" }, // nrd
        { 1337, "Top longitudinal bars" }, // nre
        { 1338, "Bars of strip footings" }, // nrf
        { 1339, "Count or spacing" }, // nrg
        { 1340, "Bottom bars" }, // nrh
        { 1341, "Top bars" }, // nri
        { 1342, "Stirrups" }, // nrj
        { 1343, "Bars of foundation beams" }, // nrk
        { 1344, "Pile bars" }, // nrl
        { 1345, "Min. bar count" }, // nrm
        { 1346, "Projection (mm)" }, // nrn
        { 1347, "Pile ties" }, // nro
        { 1348, "Head zone (mm)" }, // nrp
        { 1349, "Head spacing (mm)" }, // nrq
        { 1350, "Micropiles" }, // nrr
        { 1351, "Micropile max. size (mm)" }, // nrs
        { 1352, "Bars and ties of piles" }, // nrt
        { 1353, "Bottom bars, layer 1" }, // nru
        { 1354, "Bottom bars, layer 2" }, // nrv
        { 1355, "Top bars, layer 1" }, // nrw
        { 1356, "Top bars, layer 2" }, // nrx
        { 1357, "Edge bars" }, // nry
        { 1358, "Pile bars" }, // nrz
        { 1359, "Stirrups" }, // nsa
        { 1360, "{0} of {1} selected elements shown" }, // nsb
        { 1361, "Some values are not valid. Please check the highlighted fields." }, // nsc
        { 1362, "Rebar created in {0} of {1} elements." }, // nsd
        { 1363, "The host geometry was not found." }, // nse
        { 1364, "The bottom of the foundation is not flat." }, // nsf
        { 1365, "The pile section was not found." }, // nsg
        { 1366, "The strip footing is not straight." }, // nsh
        { 1367, "Top bars were skipped." }, // nsi
        { 1368, "Side ties were skipped." }, // nsj
        { 1369, "Ties were skipped." }, // nsk
        { 1370, "The legs are too short." }, // nsl
        { 1371, "The element is too small for the bars." }, // nsm
        { 1372, "Round pile ties" }, // nsn
        { 1373, "Spiral" }, // nso
        { 1374, "Hoops" }, // nsp
        { 1375, "Finishing turns" }, // nsq
        { 1376, "A continuous spiral with finishing turns at both ends" }, // nsr
        { 1377, "The spiral could not be created, hoops were placed instead: {0}" }, // nss
        { 1378, "Cross ties" }, // nst
        { 1379, "Ties across the section between opposite bars" }, // nsu
        { 1380, "Pile {0} \u00d7 {1} mm" }, // nsv
        { 1381, "Round pile \u00f8{0} mm" }, // nsw
        { 1382, "Beam {0} \u00d7 {1} mm" }, // nsx
        { 1383, "{0} ({1})" }, // nsy
        { 1384, "{0} cross ties were skipped." }, // nsz
        { 1385, "Floor rebar" }, // nta
        { 1386, "Wall rebar" }, // ntb
        { 1387, "Main mesh" }, // ntc
        { 1388, "Layer" }, // ntd
        { 1389, "Direction" }, // nte
        { 1390, "Spacing (mm)" }, // ntf
        { 1391, "Bottom layer" }, // ntg
        { 1392, "Top layer" }, // nth
        { 1393, "Exterior layer" }, // nti
        { 1394, "Interior layer" }, // ntj
        { 1395, "Major direction" }, // ntk
        { 1396, "Minor direction" }, // ntl
        { 1397, "Vertical bars" }, // ntm
        { 1398, "Horizontal bars" }, // ntn
        { 1399, "Major direction" }, // nto
        { 1400, "Along the longest edge" }, // ntp
        { 1401, "Along X" }, // ntq
        { 1402, "Along Y" }, // ntr
        { 1403, "Edge bars" }, // nts
        { 1404, "Edge bars" }, // ntt
        { 1405, "U-bars along the free edges of the floor" }, // ntu
        { 1406, "U-bars along the free edges of the wall" }, // ntv
        { 1407, "Leg length (mm)" }, // ntw
        { 1408, "Options" }, // ntx
        { 1409, "Convert to rebar" }, // nty
        { 1410, "Unobscured in view" }, // ntz
        { 1411, "Solid in view" }, // nua
        { 1412, "Preview" }, // nub
        { 1413, "{0} of {1} selected elements shown" }, // nuc
        { 1414, "Create" }, // nud
        { 1415, "Some values are not valid. Please check the highlighted fields." }, // nue
        { 1416, "Rebar created in {0} of {1} elements." }, // nuf
        { 1417, "The host face was not found." }, // nug
        { 1418, "{0} edge bars were skipped." }, // nuh
        { 1419, "{0} non-planar faces were skipped." }, // nui
        { 1420, "Edge bars on curved edges were skipped." }, // nuj
        { 1421, "Bars" }, // nuk
        { 1422, "Bar type" }, // nul
        { 1423, "U-bars" }, // num
        { 1424, "Main bars" }, // nun
        { 1425, "Diagonal bars" }, // nuo
        { 1426, "Length (mm)" }, // nup
        { 1427, "Leave 0 to use the development length" }, // nuq
        { 1428, "Openings" }, // nur
        { 1429, "Sides" }, // nus
        { 1430, "Head" }, // nut
        { 1431, "Sill" }, // nuu
        { 1432, "Jambs" }, // nuv
        { 1433, "Click a side in the sketch to turn its bars on or off" }, // nuw
        { 1434, "Min. opening size (mm)" }, // nux
        { 1435, "Placement" }, // nuy
        { 1436, "Extra cover (mm)" }, // nuz
        { 1437, "Bars are placed inside the host cover plus the extra cover" }, // nva
        { 1438, "{0} of {1} selected hosts shown" }, // nvb
        { 1439, "Some values are not valid. Please check the highlighted fields." }, // nvc
        { 1440, "Rebar created around openings in {0} of {1} hosts." }, // nvd
        { 1441, "The host face was not found." }, // nve
        { 1442, "No rebar mesh was found in the host." }, // nvf
        { 1443, "No opening was found in the host." }, // nvg
        { 1444, "{0} non-rectangular openings were skipped." }, // nvh
        { 1445, "{0} U-bars were skipped." }, // nvi
        { 1446, "The bars do not fit around the opening." }, // nvj
        { 1447, "Per opening" }, // nvk
        { 1448, "{0}. {1} {2} \u2014 {3} \u00d7 {4} mm" }, // nvl
        { 1449, "Left jamb" }, // nvm
        { 1450, "Right jamb" }, // nvn
        { 1451, "Edge {0}" }, // nvo
        { 1452, "Side" }, // nvp
        { 1453, "Main bar diameter" }, // nvq
        { 1454, "Main bar count" }, // nvr
        { 1455, "Form default" }, // nvs
        { 1456, "Click an edge of the opening to turn its bars on or off" }, // nvt
        { 1457, "Change the bars of one opening only" }, // nvu
        { 1458, "Apply to all" }, // nvv
        { 1459, "Reset opening" }, // nvw
        { 1460, "C-tie" }, // nvx
        { 1461, "Triangle tie" }, // nvy
        { 1462, "Rectangle tie" }, // nvz
        { 1463, "Undo" }, // nwa
        { 1464, "Clear" }, // nwb
        { 1465, "Choose a tie type, then pick bars in the section" }, // nwc
        { 1466, "{0}: pick bar {1} of {2}" }, // nwd
        { 1467, "{0} ties outside the section were dropped." }, // nwe
        { 1468, "{0} more ties are not shown." }, // nwf
        { 1469, "{0} of {1} selected elements shown" }, // nwg
        { 1691, "String" }, // oeu
        { 1766, "isolate" }, // ohr
        { 1794, "transactionName" }, // oit
        { 2152, "RebarShapeSetting.json" }, // own
        { 2153, "Rebar Shape" }, // owo
        { 2201, "parameterName" }, // oyk
        { 2485, "semantic" }, // pji
        { 2486, "VERTEX" }, // pjj
        { 2808, "Column" }, // pvt
        { 3003, "blue" }, // qdg
        { 3227, "'" }, // qlw
        { 3231, "elementIds" }, // qma
        { 3262, "green" }, // qnf
        { 3277, "No active view." }, // qnu
        { 3280, "override" }, // qnx
        { 3281, "mode" }, // qny
        { 3285, "reset" }, // qoc
        { 3287, "affectedCount" }, // qoe
        { 3289, "elementCount" }, // qog
        { 3292, "Applied " }, // qoj
        { 3298, "lineWeight" }, // qop
        { 3299, "category" }, // qoq
        { 3300, "filter" }, // qor
        { 3301, "value" }, // qos
        { 3302, "Reset the color of " }, // qot
        { 3303, "filters" }, // qou
        { 3304, "equals" }, // qov
        { 3305, "operation" }, // qow
        { 3306, "contains" }, // qox
        { 3307, "startswith" }, // qoy
        { 3308, "greater" }, // qoz
        { 3309, "less" }, // qpa
        { 3310, "Missing 'color' parameter." }, // qpb
        { 3311, "Invalid color: red, green and blue are required." }, // qpc
        { 3312, "MCP: set element color " }, // qpd
        { 3313, "Failed to set element color: " }, // qpe
        { 3314, "No elements found to color." }, // qpf
        { 3315, "fillPattern" }, // qpg
        { 3316, "Colored " }, // qph
        { 3317, "Missing 'mode' parameter." }, // qpi
        { 3318, "MCP: set element visibility " }, // qpj
        { 3319, "hide" }, // qpk
        { 3320, "unhide" }, // qpl
        { 3321, "Unknown mode '" }, // qpm
        { 3322, "'. Use isolate, hide, unhide or reset." }, // qpn
        { 3323, "Failed to set element visibility: " }, // qpo
        { 3324, "No elements found to isolate." }, // qpp
        { 3325, "Isolated " }, // qpq
        { 3326, " elements in the active view." }, // qpr
        { 3327, "No elements found to hide." }, // qps
        { 3328, "Hid " }, // qpt
        { 3329, "No elements found to unhide." }, // qpu
        { 3330, "Unhid " }, // qpv
        { 3331, "Temporary hide/isolate reset in the active view." }, // qpw
        { 3332, "totalCategories" }, // qpx
        { 3333, "Failed to get categories: " }, // qpy
        { 3334, "documentTitle" }, // qpz
        { 3335, "Failed to count elements: " }, // qqa
        { 3336, "elementId" }, // qqb
        { 3337, "Missing 'elementId' parameter." }, // qqc
        { 3338, "Invalid element id." }, // qqd
        { 3339, "Element not found." }, // qqe
        { 3340, "familyName" }, // qqf
        { 3341, "Integer" }, // qqg
        { 3342, "Double" }, // qqh
        { 3343, "ElementId" }, // qqi
        { 3344, "parameters" }, // qqj
        { 3345, "Failed to get element properties: " }, // qqk
        { 3365, "label" }, // qre
        { 3366, "Apply changes" }, // qrf
        { 3367, "actions" }, // qrg
        { 3368, "'actions' must be a non-empty array." }, // qrh
        { 3369, "' is not allowed in a batch." }, // qri
        { 3370, "MCP: " }, // qrj
        { 3371, "Step " }, // qrk
        { 3372, ") failed: " }, // qrl
        { 3373, ". All changes were rolled back." }, // qrm
        { 3374, "step" }, // qrn
        { 3375, " action(s) as '" }, // qro
        { 3383, "ToggleState" }, // qrw
        { 3422, "Code" }, // qtj
        { 3423, "LoadingCatalog" }, // qtk
        { 3424, "NothingOnSale" }, // qtl
        { 3425, "Quoting" }, // qtm
        { 3426, "PayText" }, // qtn
        { 3427, "Quote" }, // qto
        { 3428, "HasQuote" }, // qtp
        { 3429, "Subtotal" }, // qtq
        { 3430, "Discount" }, // qtr
        { 3431, "HasDiscount" }, // qts
        { 3432, "Total" }, // qtt
        { 3433, "QuoteError" }, // qtu
        { 3434, "HasQuoteError" }, // qtv
        { 3435, "CodeMessage" }, // qtw
        { 3436, "HasCodeMessage" }, // qtx
        { 3437, "CodeOk" }, // qty
        { 3438, "Renew" }, // qtz
        { 3439, "QuantityEnabled" }, // qua
        { 3440, "CartEmpty" }, // qub
        { 3441, "CanRenew" }, // quc
        { 3442, "applied" }, // qud
        { 3443, "plan-unlocked" }, // que
        { 3444, "invalid" }, // quf
        { 3445, "not-better" }, // qug
        { 3661, "Rectangular" }, // rco
        { 3662, "Pile" }, // rcp
        { 3663, "Footing" }, // rcq
        { 3664, "Isolated Footing" }, // rcr
        { 3665, "Cap" }, // rcs
        { 3666, "Sloped" }, // rct
        { 3667, "Slab" }, // rcu
        { 3668, "Pile-Circular" }, // rcv
        { 3669, "Pile-Steel H" }, // rcw
        { 3670, "Strip Footing" }, // rcx
        { 3671, "Grade Beam" }, // rcy
        { 3672, "Sample_" }, // rcz
        { 3673, ".rfa" }, // rda
    };

}
}
