namespace k{
internal partial class zv
{

    public static string qrt()
    {
        return lrk[3380] ?? lrl(3380, 96652, 27);
    }

    public static string qru()
    {
        return lrk[3381] ?? lrl(3381, 96679, 6);
    }

    public static string qrv()
    {
        return lrk[3382] ?? lrl(3382, 96685, 37);
    }

    public static string qrw()
    {
        return lrk[3383] ?? lrl(3383, 96722, 11);
    }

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

    public static string qtj()
    {
        return lrk[3422] ?? lrl(3422, 97328, 4);
    }

    public static string qtk()
    {
        return lrk[3423] ?? lrl(3423, 97332, 14);
    }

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

    public static string qtq()
    {
        return lrk[3429] ?? lrl(3429, 97386, 8);
    }

    public static string qtr()
    {
        return lrk[3430] ?? lrl(3430, 97394, 8);
    }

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

    public static string que()
    {
        return lrk[3443] ?? lrl(3443, 97516, 13);
    }

    public static string quf()
    {
        return lrk[3444] ?? lrl(3444, 97529, 7);
    }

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

    public static string quu()
    {
        return lrk[3459] ?? lrl(3459, 97697, 59);
    }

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

    public static string qzw()
    {
        return lrk[3591] ?? lrl(3591, 100414, 55);
    }

    public static string qzx()
    {
        return lrk[3592] ?? lrl(3592, 100469, 17);
    }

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

    public static string rco()
    {
        return lrk[3661] ?? lrl(3661, 101759, 11);
    }

    public static string rcp()
    {
        return lrk[3662] ?? lrl(3662, 101770, 4);
    }

    public static string rcq()
    {
        return lrk[3663] ?? lrl(3663, 101774, 7);
    }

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

    public static string rcv()
    {
        return lrk[3668] ?? lrl(3668, 101810, 13);
    }

    public static string rcw()
    {
        return lrk[3669] ?? lrl(3669, 101823, 12);
    }

    public static string rcx()
    {
        return lrk[3670] ?? lrl(3670, 101835, 13);
    }

    public static string rcy()
    {
        return lrk[3671] ?? lrl(3671, 101848, 10);
    }

    public static string rcz()
    {
        return lrk[3672] ?? lrl(3672, 101858, 7);
    }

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

    public static string rdm()
    {
        return lrk[3685] ?? lrl(3685, 101985, 18);
    }

}
}
