/// <summary>
/// One head of livestock as the yard, the barns and the trailers keep it. health is a percentage
/// that the prices scale by.
/// </summary>
[System.Serializable]
public class Animal {
    public enum AnimalSex { cow, heifer, steer, bull }
    public enum AnimalType { pig, dairy_cow, beef_cow_angus, beef_cow_hereford }

    public string animal_id;
    public AnimalSex animal_sex;
    public AnimalType animal_type;
    public float production;
    public float hunger;
    public float age;
    public float health = 100f;
    public float pregnancy;
    public string child_id;
    public float child_age;
}
