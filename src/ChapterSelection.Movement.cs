using UnityEngine;

/// <summary>
/// The drag half of ChapterSelection: a finger or the mouse drags the chapter layers sideways; once
/// released they ease to the chapter (a child of layers) nearest the layers' origin, as
/// CustomScroller puts a panel there by negating its position.
/// </summary>
public partial class ChapterSelection
{
    private void CheckMovement()
    {
        Vector2 position = Input.mousePosition;
        int fingerId = 0;
        bool down = Input.GetMouseButton(0);
        if (Input.touches.Length > 0)
        {
            position = Input.touches[0].position;
            fingerId = Input.touches[0].fingerId;
            down = Input.touches[0].phase != TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled;
        }

        if (down && lastFingerId == -1 && bIsEnabled)
        {
            // The press point is kept so OnMenuButtonClicked can tell a tap from a drag.
            lastFingerId = fingerId;
            lastPosition = position;
            startX = layers.transform.position.x;
            prevScrollX = position.x;
        }
        else if (down && lastFingerId == fingerId)
        {
            layers.transform.position += Vector3.right * (position.x - prevScrollX) * fingerScrollVelocity;
            prevScrollX = position.x;
        }
        else if (!down && lastFingerId != -1)
        {
            Snap();
        }
        else if (lastFingerId == -1)
        {
            Vector3 pos = layers.transform.localPosition;
            float target = pos.x;
            float nearest = float.MaxValue;
            foreach (Transform chapter in layers.transform)
            {
                if (Mathf.Abs(pos.x + chapter.localPosition.x) < nearest)
                {
                    nearest = Mathf.Abs(pos.x + chapter.localPosition.x);
                    target = -chapter.localPosition.x;
                }
            }
            pos.x = Mathf.Lerp(pos.x, target, snapVelocity * Time.deltaTime);
            layers.transform.localPosition = pos;
        }
    }
}
