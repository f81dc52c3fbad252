/*
 * On Start, copies the sprite from the skill_info on child 0 of each skill_pack child onto the
 * Image of the child with the same index here, so this object needs at least as many children.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * 连接skill_show_point和skill container的桥梁
 */
public class skill_show : MonoBehaviour
{
    public GameObject skill_pack;
    private int skill_num;

    void Start()
    {
        skill_num = skill_pack.transform.childCount;
        //获取展示点的数量，skill_show_point是展示点的图标集合，具体只更改自己的图标
        for (int i = 0; i < skill_num; i++)
        {
            //把所有skill_pack中，编号相同的技能介绍的图标赋值到当前的技能展示点处
            transform.GetChild(i).gameObject.GetComponent<Image>().sprite = skill_pack.transform.GetChild(i).GetChild(0).gameObject.GetComponent<skill_info>().sp;
        }
    }

    void Update()
    {
    }
}
