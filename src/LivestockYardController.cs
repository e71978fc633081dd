/*
 * Runs the livestock yard market: it adds eight animals to lyc_animals, prices animals bought and
 * sold, and sells hay bales. Prices rest on three 73-entry multiplier histories (beef, pig, bale)
 * whose index 0 is the current value; Start seeds them as random walks if still empty, and Update
 * pushes a new value each time day turns to night or back. Each sale or hay purchase lowers the
 * matching quantity multiplier a little, while market steps let it drift and sometimes jump.
 * LivestockTrigger sets show_load_trigger and TC during contact, and ResetButtons clears them each
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LivestockYardController : MonoBehaviour {
    /// <summary>
    /// Set by a LivestockTrigger while a trailer touches the yard's load zone; cleared with TC at
    /// the end of every frame.
    /// </summary>
    public bool show_load_trigger;
    /// <summary>
    /// True only on frames where the player is on foot within 1.5 units of the hay money symbol.
    /// </summary>
    public bool show_hay_purchase;
    public TrailerController TC;
    public List<Animal> lyc_animals = new List<Animal>();
    public float beef_price = 1f;
    public float pig_price = 1f;
    public float bale_price = 1f;
    /// <summary>
    /// Quantity multipliers scale the above-threshold part of animal sale prices and the current
    /// value at each market step; every change clamps them to 0.99 to 1.015, and each sale or hay
    /// purchase lowers one by 0.005.
    /// </summary>
    public float beef_qty_multiplier = 1f;
    public float pig_qty_multiplier = 1f;
    public float bale_qty_multiplier = 1f;
    /// <summary>
    /// Price histories: index 0 is the current multiplier used in every price, indices 1 to 72 hold
    /// earlier values, oldest last.
    /// </summary>
    public float[] beef_multiplier = new float[73];
    public float[] pig_multiplier = new float[73];
    public float[] bale_multiplier = new float[73];
    public Vector2 beef_dir;
    public Vector2 pig_dir;
    public Vector2 bale_dir;
    LevelController LC;
    public float update_timer;
    public Transform money_symbol;
    public Transform money_symbol_hay;
    bool is_day;
    /// <summary>
    /// Set on each day/night change and cleared after the single market step it triggers.
    /// </summary>
    bool update_market;

    void Start() {
        // Every money, player, driving and weather lookup below goes through this reference.
        LC = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
        // The yard stock is one pig, one dairy cow and, for each of angus and hereford, a heifer,
        // a steer and a bull, all with zero hunger; production is what the price formulas treat as
        // weight against 125, 700 and 1000.
        Animal animal = new Animal();
        // A short ID from the first four of a fresh GUID's 32 hex digits, uppercased; four hex
        // digits allow 65,536 distinct values.
        animal.animal_id = System.Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper();
        animal.animal_sex = Animal.AnimalSex.cow;
        animal.animal_type = Animal.AnimalType.pig;
        animal.production = 125f;
        animal.hunger = 0f;
        animal.age = 9000f;
        lyc_animals.Add(animal);
        
        animal = new Animal();
        animal.animal_id = System.Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper();
        animal.animal_sex = Animal.AnimalSex.cow;
        animal.animal_type = Animal.AnimalType.dairy_cow;
        animal.production = 50f;
        animal.hunger = 0f;
        animal.age = 57600f;
        lyc_animals.Add(animal);
        
        animal = new Animal();
        animal.animal_id = System.Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper();
        animal.animal_sex = Animal.AnimalSex.heifer;
        animal.animal_type = Animal.AnimalType.beef_cow_angus;
        animal.production = 550f;
        animal.hunger = 0f;
        animal.age = 57600f;
        lyc_animals.Add(animal);

        animal = new Animal();
        animal.animal_id = System.Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper();
        animal.animal_sex = Animal.AnimalSex.steer;
        animal.animal_type = Animal.AnimalType.beef_cow_angus;
        animal.production = 550f;
        animal.hunger = 0f;
        animal.age = 57600f;
        lyc_animals.Add(animal);

        animal = new Animal();
        animal.animal_id = System.Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper();
        animal.animal_sex = Animal.AnimalSex.bull;
        animal.animal_type = Animal.AnimalType.beef_cow_angus;
        animal.production = 1000f;
        animal.hunger = 0f;
        animal.age = 120600f;
        lyc_animals.Add(animal);

        animal = new Animal();
        animal.animal_id = System.Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper();
        animal.animal_sex = Animal.AnimalSex.heifer;
        animal.animal_type = Animal.AnimalType.beef_cow_hereford;
        animal.production = 550f;
        animal.hunger = 0f;
        animal.age = 57600f;
        lyc_animals.Add(animal);

        animal = new Animal();
        animal.animal_id = System.Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper();
        animal.animal_sex = Animal.AnimalSex.steer;
        animal.animal_type = Animal.AnimalType.beef_cow_hereford;
        animal.production = 550f;
        animal.hunger = 0f;
        animal.age = 57600f;
        lyc_animals.Add(animal);

        animal = new Animal();
        animal.animal_id = System.Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper();
        animal.animal_sex = Animal.AnimalSex.bull;
        animal.animal_type = Animal.AnimalType.beef_cow_hereford;
        animal.production = 1000f;
        animal.hunger = 0f;
        animal.age = 120600f;
        lyc_animals.Add(animal);

        // Histories are generated only while the first beef entry is still 0, so arrays already
        // holding values are kept; this one beef check gates all three histories.
        if (beef_multiplier[0] == 0f) {
            beef_dir = new Vector2(UnityEngine.Random.Range(-0.01f, 0.01f), UnityEngine.Random.Range(-0.01f, 0.01f));

            // Random walk from 1: each entry adds a step drawn between the two dir components,
            // both within plus or minus 0.01, so neighbours differ by at most 0.01 and index 72
            // stays within 0.28 to 1.72; dir is redrawn every 12 entries, giving stretches of
            // trend.
            beef_multiplier[0] = 1f;
            for (int i = 1; i < 73; i++) {
                beef_multiplier[i] = beef_multiplier[i - 1] + UnityEngine.Random.Range(beef_dir.x, beef_dir.y);
                if (i % 12 == 0) {
                    beef_dir = new Vector2(UnityEngine.Random.Range(-0.01f, 0.01f), UnityEngine.Random.Range(-0.01f, 0.01f));
                }
            }

            pig_dir = new Vector2(UnityEngine.Random.Range(-0.01f, 0.01f), UnityEngine.Random.Range(-0.01f, 0.01f));

            pig_multiplier[0] = 1f;
            for (int i = 1; i < 73; i++) {
                pig_multiplier[i] = pig_multiplier[i - 1] + UnityEngine.Random.Range(pig_dir.x, pig_dir.y);
                if (i % 12 == 0) {
                    pig_dir = new Vector2(UnityEngine.Random.Range(-0.01f, 0.01f), UnityEngine.Random.Range(-0.01f, 0.01f));
                }
            }

            bale_dir = new Vector2(UnityEngine.Random.Range(-0.01f, 0.01f), UnityEngine.Random.Range(-0.01f, 0.01f));

            bale_multiplier[0] = 1f;
            for (int i = 1; i < 73; i++) {
                bale_multiplier[i] = bale_multiplier[i - 1] + UnityEngine.Random.Range(bale_dir.x, bale_dir.y);
                if (i % 12 == 0) {
                    bale_dir = new Vector2(UnityEngine.Random.Range(-0.01f, 0.01f), UnityEngine.Random.Range(-0.01f, 0.01f));
                }
            }
        }
    }

    void Update() {
        money_symbol.Rotate(Vector3.up, 45f * Time.deltaTime);
        money_symbol_hay.Rotate(Vector3.up, 45f * Time.deltaTime);
        show_hay_purchase = false;
        if (!LC.is_driving && Vector3.Distance(LC.Player.transform.position, money_symbol_hay.position) < 1.5f) {
            show_hay_purchase = true;
        }
        // Daytime is the half-open span from dayLengthHour up to nightLengthHour; a change either
        // way flags a market step, so the market moves twice per day cycle. is_day starts false,
        // so starting in daytime gives a step on the first frame.
        if (LC.weather.Hour >= LC.weather.dayLengthHour && LC.weather.Hour < LC.weather.nightLengthHour) {
            if (!is_day) {
                update_market = true;
            }
            is_day = true;
        } else {
            if (is_day) {
                update_market = true;
            }
            is_day = false;
        }
        if (update_market) {
            // multipliers
            beef_multiplier[0] *= beef_qty_multiplier;
            // Shifting from the end downward makes each slot copy a value not yet overwritten; the
            // old index 72 is dropped and index 0 is left equal to index 1.
            for (int i = 72; i > 0; i--) {
                beef_multiplier[i] = beef_multiplier[i - 1];            
            }
            // The range's low end lies in -0.1 to 0 and its high end in 0 to 0.1, each nudged by
            // up to 0.01, so one step stays within plus or minus 0.11; e.g. 1.01 plus 0.05 gives
            // 1.06, then the clamp keeps 0.75 to 1.25.
            beef_dir = new Vector2(UnityEngine.Random.Range(-0.1f, 0f), UnityEngine.Random.Range(0, 0.1f));
            beef_multiplier[0] = Mathf.Clamp(beef_multiplier[0] + UnityEngine.Random.Range(UnityEngine.Random.Range(-0.01f, 0.01f) + beef_dir.x, UnityEngine.Random.Range(-0.01f, 0.01f) + beef_dir.y), 0.75f, 1.25f);
            // Quantity drifts by -0.002 to +0.0025 per step, a slight upward bias.
            beef_qty_multiplier = Mathf.Clamp(beef_qty_multiplier + UnityEngine.Random.Range(-0.002f, 0.0025f), 0.99f, 1.015f);
            // Integer Random.Range excludes the upper bound, so this is a 1 in 72 chance; a 0.06
            // drop exceeds the whole 0.025 band, so the clamp pins quantity at 0.99, and the 1 in
            // 120 rise below pins it at 1.015.
            if (UnityEngine.Random.Range(0, 72) == 1) {
                beef_qty_multiplier = Mathf.Clamp(beef_qty_multiplier - 0.06f, 0.99f, 1.015f);
            }
            if (UnityEngine.Random.Range(0, 120) == 1) {
                beef_qty_multiplier = Mathf.Clamp(beef_qty_multiplier + 0.06f, 0.99f, 1.015f);
            }

            // Pig and bale markets repeat the same steps with their own arrays and multipliers.
            pig_multiplier[0] *= pig_qty_multiplier;
            for (int i = 72; i > 0; i--) {
                pig_multiplier[i] = pig_multiplier[i - 1];
            }
            pig_dir = new Vector2(UnityEngine.Random.Range(-0.1f, 0f), UnityEngine.Random.Range(0, 0.1f));
            pig_multiplier[0] = Mathf.Clamp(pig_multiplier[0] + UnityEngine.Random.Range(UnityEngine.Random.Range(-0.01f, 0.01f) + pig_dir.x, UnityEngine.Random.Range(-0.01f, 0.01f) + pig_dir.y), 0.75f, 1.25f);
            pig_qty_multiplier = Mathf.Clamp(pig_qty_multiplier + UnityEngine.Random.Range(-0.002f, 0.0025f), 0.99f, 1.015f);
            if (UnityEngine.Random.Range(0, 72) == 1) {
                pig_qty_multiplier = Mathf.Clamp(pig_qty_multiplier - 0.06f, 0.99f, 1.015f);
            }
            if (UnityEngine.Random.Range(0, 120) == 1) {
                pig_qty_multiplier = Mathf.Clamp(pig_qty_multiplier + 0.06f, 0.99f, 1.015f);
            }

            bale_multiplier[0] *= bale_qty_multiplier;
            for (int i = 72; i > 0; i--) {
                bale_multiplier[i] = bale_multiplier[i - 1];
            }
            bale_dir = new Vector2(UnityEngine.Random.Range(-0.1f, 0f), UnityEngine.Random.Range(0, 0.1f));
            bale_multiplier[0] = Mathf.Clamp(bale_multiplier[0] + UnityEngine.Random.Range(UnityEngine.Random.Range(-0.01f, 0.01f) + bale_dir.x, UnityEngine.Random.Range(-0.01f, 0.01f) + bale_dir.y), 0.75f, 1.25f);
            bale_qty_multiplier = Mathf.Clamp(bale_qty_multiplier + UnityEngine.Random.Range(-0.002f, 0.0025f), 0.99f, 1.015f);
            if (UnityEngine.Random.Range(0, 72) == 1) {
                bale_qty_multiplier = Mathf.Clamp(bale_qty_multiplier - 0.06f, 0.99f, 1.015f);
            }
            if (UnityEngine.Random.Range(0, 120) == 1) {
                bale_qty_multiplier = Mathf.Clamp(bale_qty_multiplier + 0.06f, 0.99f, 1.015f);
            }
            update_market = false;
        }
    }

    /// <summary>
    /// Pays for an animal using the same formulas as GetAnimalPrice with buying false, so a quote
    /// matches the payment only while both are edited together.
    /// </summary>
    public void SellAnimal(Animal animal) {
        // sell animal stats
        float value = 0f;
        if (animal.animal_type == Animal.AnimalType.beef_cow_angus || animal.animal_type == Animal.AnimalType.beef_cow_hereford) {
            // With multiplier, price and quantity at 1, the seeded 1000 bull gives 0 + 1000 × 0.25
            // = 250, and a 550 heifer gives (550 - 700) + 175 = 25, since weight below the
            // threshold subtracts at full rate.
            if (animal.animal_sex == Animal.AnimalSex.bull) {
                // profit of any weight over 1k + price per 1k + 25% price per remaining 0 - 1k
                value = ((animal.production - 1000f) * beef_multiplier[0] * beef_price) * beef_qty_multiplier + (1000f * beef_multiplier[0] * beef_price * 0.25f);
            } else {
                // profit of any weight over 700 + price per 700 + 25% price per remaining 0 - 700
                value = ((animal.production - 700f) * beef_multiplier[0] * beef_price) * beef_qty_multiplier + (700f * beef_multiplier[0] * beef_price * 0.25f);
            }
            // Health is a percentage, so at 50 the value halves; the pregnancy and calf bonuses
            // below are added afterwards and are not scaled, e.g. pregnancy 16200 adds 1.25 and a
            // calf aged 18000 adds 1.5.
            value *= (animal.health / 100f);
            if (animal.pregnancy > 0f) {
                value += (animal.pregnancy / (18000f - 1800f) * 1.25f);
            }
            if (animal.child_id != null && animal.child_id.Length > 0 && animal.child_age > 0f) {
                value += (animal.child_age / 18000f * 1.5f);
            }
            // Each beef sale lowers beef quantity by 0.005, shrinking the above-threshold part of
            // the next beef sale.
            beef_qty_multiplier = Mathf.Clamp(beef_qty_multiplier - 0.005f, 0.99f, 1.015f);
        } else if (animal.animal_type == Animal.AnimalType.dairy_cow) {
            // Dairy cows pay a flat 1400 scaled by health, with no market multiplier and no
            // quantity change.
            value = 1400f;
            value *= (animal.health / 100f);
        } else if (animal.animal_type == Animal.AnimalType.pig) {
            // profit of any weight over 125 + price per 125 + 25% price per remaining 0 - 125
            value = ((animal.production - 125f) * pig_multiplier[0] * pig_price) * pig_qty_multiplier + (125f * pig_multiplier[0] * pig_price * 0.25f);
            // With multiplier and price at 1, the seeded 125 pig is worth 0 + 125 × 0.25 = 31.25
            // before health scaling.
            value *= (animal.health / 100f);
            pig_qty_multiplier = Mathf.Clamp(pig_qty_multiplier - 0.005f, 0.99f, 1.015f);
        }
        // Any other animal type pays 0 and changes no multiplier.
        LC.AddMoney(value);
    }

    /// <summary>
    /// Returns the answer of LC.SubtractMoney, so the caller learns whether the purchase went
    /// through; buying never changes a quantity multiplier, and other animal types cost 0.
    /// </summary>
    public bool BuyAnimal(Animal animal) {
        // buy animal stats
        float value = 0f;
        // Buying ignores sex and quantity: a 550 heifer at multiplier and price 1 costs 550 × 0.25
        // = 137.5, a 1000 bull 250.
        if (animal.animal_type == Animal.AnimalType.beef_cow_angus || animal.animal_type == Animal.AnimalType.beef_cow_hereford) {
            // 25% price per remaining 0 - 1k
            value = (animal.production * beef_multiplier[0] * beef_price * 0.25f);
        } else if (animal.animal_type == Animal.AnimalType.dairy_cow) {
            value = 1400f;
        } else if (animal.animal_type == Animal.AnimalType.pig) {
            // 25% price per remaining 0 - 125
            value = (animal.production * pig_multiplier[0] * pig_price * 0.25f);
        }
        return LC.SubtractMoney(value);
    }

    /// <summary>
    /// Quotes what SellAnimal pays or BuyAnimal charges without touching money or multipliers;
    /// since SellAnimal computes its value before lowering quantity, a quote taken just before a
    /// sale matches its payment.
    /// </summary>
    public float GetAnimalPrice(Animal animal, bool buying) {        
        if (!buying) {
            // sell animal stats
            float value = 0f;
            if (animal.animal_type == Animal.AnimalType.beef_cow_angus || animal.animal_type == Animal.AnimalType.beef_cow_hereford) {
                if (animal.animal_sex == Animal.AnimalSex.bull) {
                    // profit of any weight over 1k + price per 1k + 25% price per remaining 0 - 1k
                    value = ((animal.production - 1000f) * beef_multiplier[0] * beef_price) * beef_qty_multiplier + (1000f * beef_multiplier[0] * beef_price * 0.25f);
                } else {
                    // profit of any weight over 700 + price per 700 + 25% price per remaining 0 - 700
                    value = ((animal.production - 700f) * beef_multiplier[0] * beef_price) * beef_qty_multiplier + (700f * beef_multiplier[0] * beef_price * 0.25f);
                }
                value *= (animal.health / 100f);
                if (animal.pregnancy > 0f) {
                    value += (animal.pregnancy / (18000f - 1800f) * 1.25f);
                }
                if (animal.child_id != null && animal.child_id.Length > 0 && animal.child_age > 0f) {
                    value += (animal.child_age / 18000f * 1.5f);
                }                    
            } else if (animal.animal_type == Animal.AnimalType.dairy_cow) {
                value = 1400f;
                value *= (animal.health / 100f);
            } else if (animal.animal_type == Animal.AnimalType.pig) {
                // profit of any weight over 125 + price per 125 + 25% price per remaining 0 - 125
                value = ((animal.production - 125f) * pig_multiplier[0] * pig_price) * pig_qty_multiplier + (125f * pig_multiplier[0] * pig_price * 0.25f);
                value *= (animal.health / 100f);
            }
            return value;
        } else {
            // buy animal stats
            float value = 0f;
            if (animal.animal_type == Animal.AnimalType.beef_cow_angus || animal.animal_type == Animal.AnimalType.beef_cow_hereford) {
                // 25% price per remaining 0 - 1k
                value = (animal.production * beef_multiplier[0] * beef_price * 0.25f);
            } else if (animal.animal_type == Animal.AnimalType.dairy_cow) {
                value = 1400f;
            } else if (animal.animal_type == Animal.AnimalType.pig) {
                // 25% price per remaining 0 - 125
                value = (animal.production * pig_multiplier[0] * pig_price * 0.25f);
            }
            return value;
        }
    }

    /// <summary>
    /// Buys four bales of one kind: 0 round alfalfa, 1 square alfalfa, 2 round straw, 3 square
    /// straw.
    /// </summary>
    public void PurchaseHay(int type) {
        Vector3 spawn_point = FindLotSpace();
        // Vector3.zero is FindLotSpace's signal for a full lot; the purchase stops before any
        // charge.
        if (spawn_point == Vector3.zero) {
            return;
        }
        float value = 0f;
        // Per-bale price is the current bale multiplier × bale_price × 1.5, halved for square
        // bales and charged for four; at 1 and 1 that is 6 for round and 3 for square. Any other
        // type pays the round rate and spawns nothing.
        value = (bale_multiplier[0] * bale_price) * 1.5f;
        if (type == 1 || type == 3) { // square bales
            value *= 0.5f;
        }
        if (LC.SubtractMoney(value * 4f)) {
            // The quantity drop and spawning happen only once the charge succeeds.
            bale_qty_multiplier = Mathf.Clamp(bale_qty_multiplier - 0.005f, 0.99f, 1.015f);
            // quadrant around spawn idea:     0.6        Z+(1.3)
                //  X-(-2.0)            0.6     0.6         |
                //                              |    X+(2.0)
                //                          Z-(-1.3)
            if (type == 0) { // round bales alfalfa
                // Offsets add to the previous point, so round bales, lifted 0.6, land at (0,0),
                // (2,0), (2,1.3) and (0,1.3) around the lot point.
                spawn_point += Vector3.up * 0.6f;
                for (int i = 0; i < 4; i++) {
                    if (i == 1) {
                        spawn_point += Vector3.right * 2f;
                    }
                    if (i == 2) {
                        spawn_point += Vector3.forward * 1.3f;
                    }
                    if (i == 3) {
                        spawn_point += Vector3.right * -2f;
                    }
                    // PhotonNetwork.Instantiate creates the bale for every client from the named
                    // prefab; LC's list tracks it.
                    GameObject spawned_hay = PhotonNetwork.Instantiate("FUSA_Round_Bale_Hay", spawn_point, Quaternion.identity, 0);
                    LC.RoundBalesHay.Add(spawned_hay.transform);
                }
            } else if (type == 1) { // square bales alfalfa
                // Square bales form a 2 by 2 stack: two 1.4 apart on the ground, then two more 1
                // unit above them.
                for (int i = 0; i < 4; i++) {
                    if (i == 1) {
                        spawn_point += Vector3.right * 1.4f;
                    }
                    if (i == 2) {
                        spawn_point += Vector3.up * 1f;
                    }
                    if (i == 3) {
                        spawn_point += Vector3.right * -1.4f;
                    }
                    GameObject spawned_hay = PhotonNetwork.Instantiate("FUSA_Square_Bale_Hay", spawn_point, Quaternion.identity, 0);
                    LC.SquareBalesHay.Add(spawned_hay.transform);
                }
            } else if (type == 2) { // round bales straw
                spawn_point += Vector3.up * 0.6f;
                for (int i = 0; i < 4; i++) {
                    if (i == 1) {
                        spawn_point += Vector3.right * 2f;
                    }
                    if (i == 2) {
                        spawn_point += Vector3.forward * 1.3f;
                    }
                    if (i == 3) {
                        spawn_point += Vector3.right * -2f;
                    }
                    GameObject spawned_hay = PhotonNetwork.Instantiate("FUSA_Round_Bale_Straw", spawn_point, Quaternion.identity, 0);
                    LC.RoundBalesStraw.Add(spawned_hay.transform);
                }
            } else if (type == 3) { // square bales straw
                for (int i = 0; i < 4; i++) {
                    if (i == 1) {
                        spawn_point += Vector3.right * 1.4f;
                    }
                    if (i == 2) {
                        spawn_point += Vector3.up * 1f;
                    }
                    if (i == 3) {
                        spawn_point += Vector3.right * -1.4f;
                    }
                    GameObject spawned_hay = PhotonNetwork.Instantiate("FUSA_Square_Bale_Straw", spawn_point, Quaternion.identity, 0);
                    LC.SquareBalesStraw.Add(spawned_hay.transform);
                }
            }
        }
    }

    /// <summary>
    /// Tries 15 points 2 units apart along X, from 860 down to 832 at Y 14.5 and Z 165, and returns
    /// the first whose 6 by 2 by 10 box, centered 1.5 above it, touches no collider; Vector3.zero
    /// when all are blocked.
    /// </summary>
    public Vector3 FindLotSpace() {
        for (int i = 0; i < 15; i++) {
            Vector3 spawn_point = new Vector3(860f - (i * 2), 14.5f, 165f);
            if (!Physics.CheckBox(spawn_point + Vector3.up * 1.5f, new Vector3(3f, 1f, 5f), Quaternion.identity)) {
                return spawn_point;
            }
        }
        return Vector3.zero;
    }

     /// <summary>
     /// Waiting for the end of the frame lets this frame's scripts, rendering and GUI still read
     /// the flag and trailer before they clear.
     /// </summary>
     void LateUpdate() {
        StartCoroutine(ResetButtons());
    }

    IEnumerator ResetButtons() {
        yield return new WaitForEndOfFrame();
        // A LivestockTrigger must set them again on a later physics step, so they stay set only
        // while a trailer keeps touching the trigger.
        show_load_trigger = false;
        TC = null;
    }
}
