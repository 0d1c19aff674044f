/*
 * Pages through IndexItem one page at a time, wrapping at both ends. OnEnable shows currentItem or
 * the first page, the right and left buttons step the index, and pageToGameObject jumps to a given
 * page. One page is active while the menu is open, and disabling the menu hides them all. Paging
 * with the buttons moves only index, not currentItem.
 */
using UnityEngine;

public class IndexMenu : MonoBehaviour
{

    public GameObject[] IndexItem;
    public GameObject currentItem;//better than index
    public MouseClicked right;
    public MouseClicked left;

    private int index;

    void OnEnable ()
    {

        disableAll();
        if(currentItem == null)
        { 
            currentItem = IndexItem[0];
        }
        // Paging goes on from the page shown.
        index = System.Array.IndexOf(IndexItem, currentItem);

        currentItem.SetActive(true);
    }
	

	void Update ()
    {


	    // Because of the else, a frame with both buttons pressed pages right only.
	    if(right != null && right.IsMouseDown())
        {
            pageRight();
        }
        else if (left != null && left.IsMouseDown())
        {
            pageLeft();
        }

	}

    public void pageToGameObject(GameObject pageGameObject)
    {
        currentItem = pageGameObject;
        // A page not in IndexItem gives -1 here, so the next right page goes to 0.
        index = System.Array.IndexOf(IndexItem, pageGameObject);
        for (int i = 0; i < IndexItem.Length; i++)
        {
            IndexItem[i].SetActive(false);
        }
        // While the menu is inactive, the page is only remembered; OnEnable shows it later.
        if(isActiveAndEnabled)
            pageGameObject.SetActive(true);
    }

    public void pageRight()
    {
        disableAll();
        incrementIndex();
        IndexItem[index].SetActive(true);
    }

    public void pageLeft()
    {
        disableAll();
        decrementIndex();
        IndexItem[index].SetActive(true);
    }

    void OnDisable()
    {
        disableAll();
    }

    public void disableAll()
    {

        for(int i = 0; i < IndexItem.Length; i++)
        {
            IndexItem[i].SetActive(false);
        }

    }
    private void incrementIndex()
    {

        index++;

        // With 5 pages, index 4 steps to 0, and decrementIndex turns 0 into 4.
        if(index >= IndexItem.Length)
        {
            index = 0;
        }

    }

    private void decrementIndex()
    {

        index--;

        if (index < 0)
        {
            index = IndexItem.Length -1;
        }

    }



}
